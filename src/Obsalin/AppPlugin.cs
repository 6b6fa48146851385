/*
 * Wraps one account's automation window and the template window that hosts it behind the plugin
 * interface, forwarding start, stop and counter resets to the automation window.
 */
using System.Threading.Tasks;


namespace Obsalin
{
    public class AppPlugin : IPlugin2
    {
        public readonly Account Account;
        public readonly FrmAutoRo FrmPlugin;
        public readonly FrmTemplate FrmTemplate;

        public AppPlugin(Account account, dynamic frmMenu)
        {
            this.Account = account;
            FrmPlugin = new FrmAutoRo(account, frmMenu);
            // The template is built after the automation window because it takes that window as an
            // argument.
            FrmTemplate = new FrmTemplate(account, frmMenu, FrmPlugin);
        }
        public string Name()
        {
            // Joins the account code and id with a separator recovered through
            // Module1.DecodeString.
            return Account.Code + Module1.DecodeString("磩", 1137801408) + Account.Id;
        }
        public FrmTemplate PluginForm()
        {
            return FrmTemplate;
        }
        public void Stop()
        {
            // Stopping closes the automation window rather than pausing it.
            FrmPlugin.Close();
        }
        public void ResetCount()
        {
            FrmPlugin.ResetCount();
        }

        /// <summary>
        /// Nothing is awaited, so FrmPlugin.Start runs synchronously and the returned task is
        /// already complete.
        /// </summary>
        public async Task Start()
        {
            FrmPlugin.Start();
        }
    }
}
