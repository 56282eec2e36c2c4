/*
 * The partial half of the gameSettings application settings class, with an empty public
 * constructor and two empty event handler methods.
 */
namespace RolePlaying
{
    public sealed partial class gameSettings
    {
        public gameSettings()
        {
        }

        private void SettingChangingEventHandler(object sender, System.Configuration.SettingChangingEventArgs e)
        {
        }

        private void SettingsSavingEventHandler(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }
    }
}
