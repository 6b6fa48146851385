/*
 * Creates and lays out the settings dialog's controls, each named as its field, and wires their
 * events.
 */
namespace Obsalin
{
    using Sunny.UI;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;

    public partial class FrmAutoRoSetting
    {
        private void InitializeComponent()
        {
            Tab1 = new UITabControl { Bounds = new Rectangle(0, 0, 470, 440) };
            Tab1.TabPages.AddRange(new[] { TabOptions = new TabPage(), TabFilters = new TabPage() });
            Controls.Add(Tab1);
            Control parent = TabOptions;
            T Put<T>(T control, int x, int y, int width) where T : Control
            {
                control.Bounds = new Rectangle(x, y, width, 23);
                parent.Controls.Add(control);
                return control;
            }

            LblLogin = Put(new UILabel(), 10, 10, 300);
            LblUsername = Put(new UILabel(), 10, 40, 110);
            Username = Put(new UITextBox(), 130, 40, 200);
            LblPassword = Put(new UILabel(), 10, 70, 110);
            Password = Put(new UITextBox(), 130, 70, 200);
            LblOptions = Put(new UILabel(), 10, 100, 300);
            IsSaveOnlyHasPhone = Put(new UICheckBox(), 10, 130, 400);
            LblPhoneFormat = Put(new UILabel { Text = "Phone format" }, 10, 160, 110);
            PhoneFormat = Put(new UIComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, 130, 160, 200);
            PhoneFormat.Items.AddRange(new object[] { "E164", "RFC3966", "International", "Original" });
            LblFilterPhoneInitial = Put(new UILabel { Text = "Phone filter" }, 10, 190, 110);
            FilterPhoneInitial = Put(new UITextBox(), 130, 190, 200);
            FilterPhoneInitialInfo = Put(new UILabel(), 130, 220, 320);
            LblInterval = Put(new UILabel(), 10, 250, 300);
            LblIntervalList = Put(new UILabel(), 10, 280, 110);
            IntervalListMin = Put(new UITextBox(), 130, 280, 50);
            LblTo1 = Put(new UILabel { Text = "-" }, 185, 280, 15);
            IntervalListMax = Put(new UITextBox(), 205, 280, 50);
            LblSecond1 = Put(new UILabel(), 260, 280, 100);
            LblIntervalNextPage = Put(new UILabel(), 10, 310, 110);
            IntervalNextPageMin = Put(new UITextBox(), 130, 310, 50);
            LblTo2 = Put(new UILabel { Text = "-" }, 185, 310, 15);
            IntervalNextPageMax = Put(new UITextBox(), 205, 310, 50);
            LblSecond2 = Put(new UILabel(), 260, 310, 100);
            LblIntervalDetail = Put(new UILabel(), 10, 340, 110);
            IntervalDetailMin = Put(new UITextBox(), 130, 340, 50);
            LblTo3 = Put(new UILabel { Text = "-" }, 185, 340, 15);
            IntervalDetailMax = Put(new UITextBox(), 205, 340, 50);
            LblSecond3 = Put(new UILabel(), 260, 340, 100);
            BtnReset = Put(new UISymbolButton(), 10, 375, 160);

            parent = TabFilters;
            LblFilterUrls = Put(new UILabel(), 10, 10, 300);
            FilterUrls = Put(new UITextBox { Multiline = true }, 10, 40, 440);
            FilterUrls.Height = 360;

            foreach (var field in typeof(FrmAutoRoSetting).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                if (field.GetValue(this) is Control control) control.Name = field.Name;
            }
            ClientSize = new Size(470, 475);
            Load += FrmAutoRoSetting_Load;
            PhoneFormat.SelectedIndexChanged += PhoneFormat_SelectedIndexChanged;
            FilterPhoneInitial.TextChanged += FilterPhoneInitial_TextChanged;
            IsSaveOnlyHasPhone.CheckedChanged += IsSaveOnlyHasPhone_CheckedChanged;
            BtnReset.Click += BtnReset_Click;
            btnOK.Click += btnOK_Click;
        }
    }
}
