using CustomActionLibrary;

namespace SetupUi
{
    /// <summary>
    /// Shown while the engine detects, plans and applies; only Cancel is offered.
    /// </summary>
    public partial class FormProgress : FormWithNavigationButtons
    {
        public FormProgress()
        {
            InitializeComponent();
            this.Caption = CoordinatorText.GetText(TextId.FormProgress_AnalyzingSystem);
            this.buttonBack.Visible = false;
            this.buttonNext.Visible = false;
        }

        public string ProgressMessage
        {
            set { this.labelProgressMessage.Text = value; }
        }

        public int ProgressValue
        {
            set { this.progressBar.Value = value; }
        }
    }
}
