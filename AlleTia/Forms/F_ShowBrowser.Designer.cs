using Microsoft.Web.WebView2.WinForms;
using System;

namespace AlleTia.Forms
{
    partial class F_ShowBrowser
    {
        private bool Logout;
        private System.ComponentModel.IContainer components = null;
        public string loginUri { get; set; }
        public string AuthorizationCode { get; private set; }
        public readonly string _url = ConstantsStrings.ResourcesStrings.InitialBrowserUrl;
        public F_ShowBrowser(string url)
        {
            this.InitializeComponent();
            _url = url;
        }

        private void F_ShowBrowser_Load(object sender, EventArgs e)
        {

        }

        private void F_ShowBrowser_Shown(object sender, EventArgs e)
        {
            webView21.Source = new Uri(ConstantsStrings.ResourcesStrings.ShowBrowserBaseUrl + _url);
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
            // 
            // F_ShowBrowser
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1109, 610);
            Controls.Add(webView21);
            Name = ConstantsStrings.ControlesStrings.ShowBrowser_Name;
            ShowIcon = false;
            Text = ConstantsStrings.ControlesStrings.AspelCredentialsValidation_Text;
            Load += F_ShowBrowser_Load;
            Shown += F_ShowBrowser_Shown;
            ((System.ComponentModel.ISupportInitialize)webView21).EndInit();
            ResumeLayout(false);
        }

        #endregion
        private WebView2 webView21;
    }
}
