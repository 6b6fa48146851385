/*
 * A settings dialog that shows the session's AppSettings in text boxes, a combo box and a check
 * box, and writes them back when OK is pressed. Load fills the controls from Session.Cfg and only
 * then sets SdhInit, so change handlers fired during that first fill do not rebuild the
 * phone-prefix preview. The phone format, the prefix filter and the check box are written to
 * Session.Cfg as soon as they change. The interval and URL fields are written only in btnOK_Click.
 * Reset loads a fresh AppSettings into the controls, which through those handlers also changes the
 * immediately saved fields.
 */
namespace Obsalin
{
    using Sunny.UI;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;

    public partial class FrmAutoRoSetting : UIEditForm
    {
        /// <summary>
        /// Shared session whose Cfg object is edited in place. No copy is taken, so changes made
        /// before OK are not rolled back if the dialog is cancelled.
        /// </summary>
        private AppSession Session;
        
        /// <summary>
        /// False until FrmAutoRoSetting_Load has run SetCfg. It keeps the text and selection
        /// handlers from calling SetFilterPhoneInitial while the controls are still being filled.
        /// </summary>
        private bool SdhInit;

        /// <summary>
        /// Designer container; it is disposed in Dispose only when it is not null.
        /// </summary>
        private IContainer components;
        private UITabControl Tab1;
        private TabPage TabOptions;
        private TabPage TabFilters;
        private UITextBox FilterUrls;
        private UILabel LblFilterUrls;
        private UILabel LblSecond1;
        private UITextBox IntervalListMin;
        private UILabel LblIntervalList;
        private UILabel LblTo1;
        private UITextBox IntervalListMax;
        private UILabel LblTo2;
        private UITextBox IntervalNextPageMax;
        private UILabel LblSecond2;
        private UITextBox IntervalNextPageMin;
        private UILabel LblIntervalNextPage;
        private UILabel LblTo3;
        private UITextBox IntervalDetailMax;
        private UILabel LblSecond3;
        private UITextBox IntervalDetailMin;
        private UILabel LblIntervalDetail;
        private UISymbolButton BtnReset;
        private UITextBox Password;
        private UILabel LblPassword;
        private UITextBox Username;
        private UILabel LblUsername;
        private UILabel LblLogin;
        private UILabel LblInterval;
        private UILabel LblOptions;
        private UICheckBox IsSaveOnlyHasPhone;
        private UILabel FilterPhoneInitialInfo;
        private UITextBox FilterPhoneInitial;
        private UILabel LblPhoneFormat;
        private UILabel LblFilterPhoneInitial;
        private UIComboBox PhoneFormat;
        
        public FrmAutoRoSetting(AppSession session)
        {
            // Set before InitializeComponent, because designer code can raise change events that
            // read SdhInit.
            SdhInit = false;
            components = null;
            InitializeComponent();

            LblLogin.Enabled = false;
            LblPassword.Enabled = false;
            LblUsername.Enabled = false;
            Password.Enabled = false;
            Username.Enabled = false;
            
            Session = session;
            // Tab pages take the form's background colour so they blend in with it.
            TabOptions.BackColor = this.BackColor;
            TabFilters.BackColor = this.BackColor;
            // Registering the form lets later language changes reach it. The direct call applies
            // the current language right away.
            App.TranslateForms.Add(this);
            TranslateForm();
        }

        private void PhoneFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This runs even before SdhInit is set, so the config value follows every selection
            // change, including those made by SetCfg.
            Session.Cfg.PhoneFormat = PhoneFormat.Text;
            if (SdhInit) SetFilterPhoneInitial();
        }
        
        private void FrmAutoRoSetting_Load(object sender, EventArgs e)
        {
            // Filling the controls fires FilterPhoneInitial_TextChanged and
            // PhoneFormat_SelectedIndexChanged. Because SdhInit is still false, the preview is
            // built once, after the flag is set.
            SetCfg(Session.Cfg);
            SdhInit = true;
            SetFilterPhoneInitial();
        }

        private void BtnReset_Click(object sender, EventArgs e)
        {
            // Only the controls are reset here. The interval values reach Session.Cfg only when OK
            // is pressed, but the change handlers save the phone fields at once.
            SetCfg(new AppSettings());
        }

        private void IsSaveOnlyHasPhone_CheckedChanged(object sender, EventArgs e)
        {
            Session.Cfg.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Records which stage was reached, so the debug log shows where a failure happened.
            var step = 0;
            try
            {
                step = 1;
                Session.Cfg.PhoneFormat = PhoneFormat.Text;
                Session.Cfg.FilterPhoneInitial = FilterPhoneInitial.Text;
                step = 2;
                // An empty box gets its default range: 60–90 for the list, 4–5 for the next page
                // and 16–18 for the detail.
                if (IntervalListMin.Text == "") IntervalListMin.Text = "60";
                if (IntervalListMax.Text == "") IntervalListMax.Text = "90";
                if (IntervalNextPageMin.Text == "") IntervalNextPageMin.Text = "4";
                if (IntervalNextPageMax.Text == "") IntervalNextPageMax.Text = "5";
                if (IntervalDetailMin.Text == "") IntervalDetailMin.Text = "16";
                if (IntervalDetailMax.Text == "") IntervalDetailMax.Text = "18";
                // Removes only one trailing comma. For example, "a.com,b.com," becomes
                // "a.com,b.com", but "a,," becomes "a,".
                if (StringHelper.Right(FilterUrls.Text, 1) == ",") FilterUrls.Text = StringHelper.Left(FilterUrls.Text, FilterUrls.Text.Length - 1);
                step = 3;
                // Parses every interval box first, so non-numeric text throws before any interval
                // field in Session.Cfg is assigned.
                foreach (var box in new[] { IntervalListMin, IntervalListMax, IntervalNextPageMin, IntervalNextPageMax, IntervalDetailMin, IntervalDetailMax }) Convert.ToInt32(box.Text);
                Session.Cfg.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;
                Session.Cfg.IntervalListMin = Convert.ToInt32(IntervalListMin.Text);
                Session.Cfg.IntervalListMax = Convert.ToInt32(IntervalListMax.Text);
                Session.Cfg.IntervalNextPageMin = Convert.ToInt32(IntervalNextPageMin.Text);
                Session.Cfg.IntervalNextPageMax = Convert.ToInt32(IntervalNextPageMax.Text);
                Session.Cfg.IntervalDetailMin = Convert.ToInt32(IntervalDetailMin.Text);
                Session.Cfg.IntervalDetailMax = Convert.ToInt32(IntervalDetailMax.Text);
                Session.Cfg.FilterUrls = FilterUrls.Text;
                Session.LastUpdate = DateTime.Now;
            }
            catch (Exception ex)
            {
                App.Debug($"{step} - {ex.Message}", "FrmAutoRoSetting.btnOK_Click");
                // Setting None keeps the dialog from closing with an OK result, so the user can
                // correct the input.
                DialogResult = DialogResult.None;
            }
        }

        private void FilterPhoneInitial_TextChanged(object sender, EventArgs e)
        {
            if (SdhInit) SetFilterPhoneInitial();
        }

        public void SetCfg(AppSettings cfg)
        {
            FilterPhoneInitial.Text = cfg.FilterPhoneInitial;
            // FindStringExact looks up the saved format text among the combo items.
            PhoneFormat.SelectedIndex = PhoneFormat.FindStringExact(cfg.PhoneFormat);
            IsSaveOnlyHasPhone.Checked = cfg.IsSaveOnlyHasPhone;
            IntervalListMin.Text = cfg.IntervalListMin.ToString();
            IntervalListMax.Text = cfg.IntervalListMax.ToString();
            IntervalNextPageMin.Text = cfg.IntervalNextPageMin.ToString();
            IntervalNextPageMax.Text = cfg.IntervalNextPageMax.ToString();
            IntervalDetailMin.Text = cfg.IntervalDetailMin.ToString();
            IntervalDetailMax.Text = cfg.IntervalDetailMax.ToString();
            FilterUrls.Text = cfg.FilterUrls;
        }

        public void TranslateForm()
        {
            var obj = CT.Current;
            Text = obj.Options;
            TabOptions.Text = obj.Options;
            TabFilters.Text = obj.Filters;
            LblLogin.Text = obj.Login;
            LblUsername.Text = obj.Username;
            LblPassword.Text = obj.Password;
            LblOptions.Text = obj.Options;
            IsSaveOnlyHasPhone.Text = obj.IsSaveOnlyHasPhone;
            LblInterval.Text = obj.Interval;
            LblIntervalList.Text = obj.GetList;
            LblIntervalNextPage.Text = obj.NextPage;
            LblIntervalDetail.Text = obj.GetDetail;
            LblSecond1.Text = obj.Seconds;
            LblSecond2.Text = obj.Seconds;
            LblSecond3.Text = obj.Seconds;
            LblFilterUrls.Text = obj.FilterBlockedUrls;
            BtnReset.Text = obj.ResetDefault;
        }

        public void SetFilterPhoneInitial()
        {
            // Stays empty if building the preview throws or either input is empty. The label then
            // shows only the translated hint.
            var text = "";
            try
            {
                // Removes a marker string from the prefix text and saves the result back.
                // Assigning Text can raise TextChanged again, which calls this method again.
                FilterPhoneInitial.Text = FilterPhoneInitial.Text.Replace("⑉", "");
                Session.Cfg.FilterPhoneInitial = FilterPhoneInitial.Text;
                if (!string.IsNullOrEmpty(PhoneFormat.Text) && !string.IsNullOrEmpty(FilterPhoneInitial.Text))
                {
                    // Takes the part of the format text that StringHelper.GetBetween returns
                    // between ")" and a marker string.
                    var nums = StringHelper.GetBetween(PhoneFormat.Text, ")", "准盈准盟");
                    if (!string.IsNullOrEmpty(FilterPhoneInitial.Text))
                    {
                        // Each prefix separated by the delimiter becomes one entry: the format
                        // fragment, then the prefix, then a suffix. The entries are joined with
                        // another separator, so two prefixes give two joined entries.
                        var phones = FilterPhoneInitial.Text.Split(new[] { "婢届嚵" }, StringSplitOptions.None);
                        var arr = new List<string>();
                        foreach (var phone in phones) arr.Add($"{nums}{phone}귻귻");
                        text = string.Join("噔噘", arr);
                    }
                }
            } catch (Exception ex)
            {
                App.Debug("∌❝❝❟❰❵❝❼❫❉❱❶❷❼❐❷❰❝❰❸❵⢣⢹" + ex.Message, "FrmAutoRoSetting.SetFilterPhoneInitial");
            }
            // Shows the preview, then a separator and the translated PhoneInitial text.
            FilterPhoneInitialInfo.Text = $"{text}즿졣{CT.Current.PhoneInitial}";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }
    }
}
