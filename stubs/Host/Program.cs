/*
 * Stand-in for the menu program that loads plug-ins: makes the account from its arguments (code,
 * id), opens a menu with Start, Reset count and Stop, and shows the plug-in's window.
 * Usage: Host.exe <code> <id>
 */
using Obsalin;
using System;
using System.Windows.Forms;

namespace Host
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            var menu = new Form();
            IPlugin2 plugin = new AppPlugin(new Account { Code = args[0], Id = int.Parse(args[1]) }, menu);
            menu.Text = plugin.Name();
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Fill };
            void Add(string text, Action action)
            {
                var button = new Button { Text = text };
                button.Click += (s, e) => action();
                buttons.Controls.Add(button);
            }
            Add("Start", () => plugin.Start());
            Add("Reset count", plugin.ResetCount);
            Add("Stop", plugin.Stop);
            menu.Controls.Add(buttons);
            menu.Shown += (s, e) => plugin.PluginForm().Show();
            Application.Run(menu);
        }
    }
}
