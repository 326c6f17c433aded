/*
 * Base for every wizard page: it builds a content panel and a navigation panel holding Back, Next
 * and Cancel, labels the buttons from CoordinatorText, and exposes both panels through Content and
 * NavigationButtons. Each button click is forwarded as a parameterless event, and Caption and
 * CaptionColor are only stored for whatever displays the page. Derived constructors run after this
 * one, so they can hide buttons or replace these texts.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CustomActionLibrary;

namespace SetupUi
{
    /// <summary>
    /// A wizard page. The form itself is never shown: CoordinatorMain.ShowScreen moves its caption,
    /// content panel and navigation buttons into FormMain.
    /// </summary>
    public partial class FormWithNavigationButtons : Form
    {
        /// <summary>
        /// Carries no arguments, so a subscriber knows which button fired only from the event it
        /// joined.
        /// </summary>
        public delegate void UniversalHandler();
        public event UniversalHandler ButtonBackClicked;
        public event UniversalHandler ButtonNextClicked;
        public event UniversalHandler ButtonCancelClicked;

        /// <summary>
        /// The caption starts empty and black until a page sets it.
        /// </summary>
        private string _caption = "";
        private Color _captionColor = Color.Black;

        public FormWithNavigationButtons()
        {
            InitializeComponent();
            this.buttonBack.Text = CoordinatorText.GetText(TextId.Common_ButtonBack);
            this.buttonNext.Text = CoordinatorText.GetText(TextId.Common_ButtonNext);
            this.buttonCancel.Text = CoordinatorText.GetText(TextId.Common_ButtonCancel);
        }

        public string Caption
        {
            get { return _caption; }
            set { _caption = value; }
        }

        public Color CaptionColor
        {
            get { return _captionColor; }
            set { _captionColor = value; }
        }

        public Control Content
        {
            get { return this.panelContent; }
        }

        public Control NavigationButtons
        {
            get { return this.panelNavigationButtons; }
        }

        private void buttonBack_Click(object sender, EventArgs e)
        {
            // A click with no subscriber does nothing instead of invoking a null event.
            if (ButtonBackClicked == null) return;
            ButtonBackClicked();
        }

        private void buttonNext_Click(object sender, EventArgs e)
        {
            if (ButtonNextClicked == null) return;
            ButtonNextClicked();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (ButtonCancelClicked == null) return;
            ButtonCancelClicked();
        }
    }
}
