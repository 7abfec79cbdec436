// Stand-in for the MetroFramework UI library (not served by any registry): only the forms,
// controls, members and enums the desktop dialogs and their designer files use, as plain WinForms
// subclasses. The style members are kept as values; the controls draw as plain WinForms.
using System.Drawing;
using System.Windows.Forms;

namespace MetroFramework
{
    /// <summary>
    /// Each enum has only the one value the designer files set; MetroFramework's enums have more,
    /// such as MetroThemeStyle.Dark.
    /// </summary>
    public enum MetroColorStyle { Blue }
    public enum MetroThemeStyle { Light }
    public enum MetroTextBoxSize { Tall }
    public enum MetroButtonSize { Medium }
    public enum MetroButtonWeight { Regular }
    public enum MetroLabelWeight { Regular }
    public enum MetroCheckBoxSize { Medium }
}

namespace MetroFramework.Forms
{
    /// <summary>
    /// An empty Form here, unlike MetroFramework's MetroForm, which draws a styled frame.
    /// </summary>
    public class MetroForm : Form { }
}

namespace MetroFramework.Controls
{
    public class MetroButton : Button
    {
        public MetroButtonSize FontSize { get; set; }
        public MetroButtonWeight FontWeight { get; set; }
        public MetroColorStyle Style { get; set; }
        public MetroThemeStyle Theme { get; set; }
        public bool UseSelectable { get; set; }
    }

    public class MetroTextBox : TextBox
    {
        public MetroButton CustomButton { get; } = new MetroButton();
        public MetroTextBoxSize FontSize { get; set; }
        public string PromptText { get; set; }
        public bool UseSelectable { get; set; }
        public string WaterMark { get; set; }
        public Color WaterMarkColor { get; set; }
        public Font WaterMarkFont { get; set; }
    }

    public class MetroLabel : Label
    {
        public MetroLabelWeight FontWeight { get; set; }
    }

    public class MetroCheckBox : CheckBox
    {
        public MetroCheckBoxSize FontSize { get; set; }
        public bool UseSelectable { get; set; }
    }

    public class MetroRadioButton : RadioButton
    {
        public bool DisplayFocus { get; set; }
        public MetroCheckBoxSize FontSize { get; set; }
        public MetroThemeStyle Theme { get; set; }
        public bool UseCustomBackColor { get; set; }
        public bool UseCustomForeColor { get; set; }
        public bool UseSelectable { get; set; }
        public bool UseStyleColors { get; set; }
    }

    public class MetroProgressBar : ProgressBar
    {
        public ProgressBarStyle ProgressBarStyle { get => base.Style; set => base.Style = value; }
        public new MetroColorStyle Style { get; set; }
    }
}
