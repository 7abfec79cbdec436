using Microsoft.Web.WebView2.WinForms;
using System;

namespace AlleTia.Forms
{
    partial class F_AspelCompanies
    {
        private bool Logout;
        private int taskId;
        private System.ComponentModel.IContainer components = null;
        public string loginUri { get; set; }
        public string AuthorizationCode { get; private set; }
        public F_AspelCompanies(int taskId)
        {
            this.taskId = taskId;
            this.InitializeComponent();
        }

        public F_AspelCompanies(bool FirstLogut)
        {
            this.Logout = FirstLogut;
            this.InitializeComponent();
        }


        private void F_AspelCompanies_Load(object sender, EventArgs e)
        {

        }

        private void F_AspelCompanies_Shown(object sender, EventArgs e)
        {
            webView21.Source = new Uri(ConstantsStrings.ResourcesStrings.AspelNewCompany + taskId.ToString());
        }

        private void CoreWebView2_NavigationStarting(object sender, Microsoft.Web.WebView2.Core.CoreWebView2NavigationStartingEventArgs e)
        {
            if (e.Uri.Equals(ConstantsStrings.ResourcesStrings.CorrectLoginRedirectUrl, StringComparison.OrdinalIgnoreCase))
            {
                e.Cancel = true;
                Close();
            }
        }

        private void webView21_NavigationStarting(object sender, Microsoft.Web.WebView2.Core.CoreWebView2NavigationStartingEventArgs e)
        {
            if (e.Uri.Contains(ConstantsStrings.UrlConector.ASPELCLOSE))
            {
                e.Cancel = true;
                Close();
            }
        }

        private void webView21_NavigationCompleted(object sender, Microsoft.Web.WebView2.Core.CoreWebView2NavigationCompletedEventArgs e)
        {
        }
        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            webView21 = new WebView2();
            ((System.ComponentModel.ISupportInitialize)(webView21)).BeginInit();
            SuspendLayout();
            // 
            // webView21
            // 
            webView21.AllowExternalDrop = true;
            webView21.CreationProperties = null;
            webView21.DefaultBackgroundColor = System.Drawing.Color.White;
            webView21.Dock = System.Windows.Forms.DockStyle.Fill;
            webView21.Location = new System.Drawing.Point(0, 0);
            webView21.Name = ConstantsStrings.ControlesStrings.WebView_WebView2;
            webView21.Size = new System.Drawing.Size(1109, 610);
            webView21.TabIndex = 0;
            webView21.ZoomFactor = 1D;
            webView21.NavigationStarting += webView21_NavigationStarting;
            // 
            // webView21
            // 
            webView21.NavigationCompleted += webView21_NavigationCompleted;
            // 
            // F_AspelCompanies
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1109, 610);
            Controls.Add(webView21);
            Name = ConstantsStrings.ControlesStrings.New_Aspel;
            ShowIcon = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = ConstantsStrings.ControlesStrings.AspelCredentialsValidation_Text;
            Load += F_AspelCompanies_Load;
            Shown += F_AspelCompanies_Shown;
            ((System.ComponentModel.ISupportInitialize)webView21).EndInit();
            ResumeLayout(false);
        }

        #endregion
        private WebView2 webView21;
    }
}
