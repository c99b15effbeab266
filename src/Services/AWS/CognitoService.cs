// Plain stand-in for the identity service
namespace Rendania.Services.AWS
{
    public class CognitoService : MetaService, IIdentityService
    {
    }
}
