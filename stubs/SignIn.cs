// Sign-in stand-in: any user signs in, with the role and "Permission" claim asked for.
using System.Security.Claims;

public static class SignIn
{
    public static void MapSignIn(this WebApplication app)
    {
        app.MapPost("/signin", (string user, string? role, string? permission) => Results.SignIn(new ClaimsPrincipal(new ClaimsIdentity(
            new[] { new Claim(ClaimTypes.Name, user), new Claim(ClaimTypes.Role, role ?? ""), new Claim("Permission", permission ?? "") }
                .Where(claim => claim.Value != ""), "SignIn"))));
    }
}
