/*
 * Lists guild memberships, with kNone as the zero default.
 */
namespace RolePlaying
{
    public enum eGuild
    {
        kNone,
        kBandit,
        kWizard,
        kDwarf,
        kOrc,
    }
}
