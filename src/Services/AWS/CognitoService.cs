namespace Rendania.Services.AWS
{
    public class CognitoService : MetaService, IIdentityService
    {
    }
}
