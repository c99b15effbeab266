// Plain stand-in for the identity service (sign-in to the game's cloud); no server is part of this program
namespace Rendania.Services.AWS
{
    public class CognitoService : MetaService, IIdentityService
    {
    }
}
