/*
 * Wraps a text box with label text and keeps two derived values current: a length-validation flag
 * with its error text, and a spoken description for assistive technology. A change to Text runs
 * UpdateValidation, which compares the length against MaxLength. A change to IsRequired,
 * Description, Hint, ErrorToolTip or HasValidationError runs UpdateAccessibleDescription directly.
 * The description is rebuilt from scratch each time from the current property values, so the order
 * of changes does not matter. When the validation state flips, a live-region event is raised on
 * the inner text box, but only while that box has focus.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Elvera.Desktop.LogsCollection.UI.Controls
{
    /// <summary>
    /// Defines editable field.
    /// </summary>
    public partial class EditableField : UserControl
    {
        /// <summary>
        /// Changing IsRequired, like every property registered with
        /// OnAccessibilityRelatedPropertyChanged, rebuilds AccessibleDescription at once.
        /// </summary>
        public static readonly DependencyProperty IsRequiredProperty =
            DependencyProperty.Register(
                nameof(IsRequired),
                typeof(bool),
                typeof(EditableField),
                new PropertyMetadata(default(bool), OnAccessibilityRelatedPropertyChanged));

        public static readonly DependencyProperty IsEditableProperty =
            DependencyProperty.Register(
                nameof(IsEditable),
                typeof(bool),
                typeof(EditableField),
                new PropertyMetadata(true));

        public static readonly DependencyProperty AllowsMultilinesProperty =
            DependencyProperty.Register(
                nameof(AllowsMultilines),
                typeof(bool),
                typeof(EditableField),
                new PropertyMetadata(default(bool)));

        public static readonly DependencyProperty IsResizableProperty =
            DependencyProperty.Register(
                nameof(IsResizable),
                typeof(bool), typeof(EditableField),
                new PropertyMetadata(default(bool)));

        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register(
                nameof(Description),
                typeof(string),
                typeof(EditableField),
                new PropertyMetadata(default(string), OnAccessibilityRelatedPropertyChanged));

        public static readonly DependencyProperty HintProperty =
            DependencyProperty.Register(
                nameof(Hint),
                typeof(string),
                typeof(EditableField),
                new PropertyMetadata(string.Empty, OnAccessibilityRelatedPropertyChanged));

        /// <summary>
        /// Binds two-way by default, so typing in the inner box flows back to the bound source
        /// without the caller setting Mode. Every change reruns the length validation.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register(
                nameof(Text),
                typeof(string),
                typeof(EditableField),
                new FrameworkPropertyMetadata(
                    default(string),
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnTextPropertyChanged));

        /// <summary>
        /// Defaults to int.MaxValue, so no text can exceed it and validation stays clear unless a
        /// caller sets a smaller limit. A change to MaxLength alone does not rerun validation; the
        /// new limit applies at the next Text change.
        /// </summary>
        public static readonly DependencyProperty MaxLengthProperty =
            DependencyProperty.Register(
                nameof(MaxLength),
                typeof(int),
                typeof(EditableField),
                new PropertyMetadata(int.MaxValue));

        public static readonly DependencyProperty ErrorToolTipProperty =
            DependencyProperty.Register(
                nameof(ErrorToolTip),
                typeof(string),
                typeof(EditableField),
                new FrameworkPropertyMetadata(default(string), OnAccessibilityRelatedPropertyChanged));

        public static readonly DependencyProperty HasValidationErrorProperty =
            DependencyProperty.Register(
                nameof(HasValidationError),
                typeof(bool),
                typeof(EditableField),
                new FrameworkPropertyMetadata(default(bool), OnAccessibilityRelatedPropertyChanged));

        /// <summary>
        /// Read-only to callers: the setter is private and only UpdateAccessibleDescription writes
        /// it.
        /// </summary>
        public static readonly DependencyProperty AccessibleDescriptionProperty =
            DependencyProperty.Register(
                nameof(AccessibleDescription),
                typeof(string),
                typeof(EditableField),
                new FrameworkPropertyMetadata(string.Empty));

        public EditableField()
        {
            InitializeComponent();
        }

        public bool IsRequired
        {
            get => (bool) GetValue(IsRequiredProperty);
            set => SetValue(IsRequiredProperty, value);
        }

        public bool IsEditable
        {
            get => (bool) GetValue(IsEditableProperty);
            set => SetValue(IsEditableProperty, value);
        }

        public bool AllowsMultilines
        {
            get => (bool) GetValue(AllowsMultilinesProperty);
            set => SetValue(AllowsMultilinesProperty, value);
        }

        public bool IsResizable
        {
            get => (bool) GetValue(IsResizableProperty);
            set => SetValue(IsResizableProperty, value);
        }

        public string Description
        {
            get => (string) GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }

        public string Hint
        {
            get => (string) GetValue(HintProperty);
            set => SetValue(HintProperty, value);
        }

        public string Text
        {
            get => (string) GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public int MaxLength
        {
            get => (int) GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }

        public string ErrorToolTip
        {
            get => (string) GetValue(ErrorToolTipProperty);
            set => SetValue(ErrorToolTipProperty, value);
        }

        public bool HasValidationError
        {
            get => (bool) GetValue(HasValidationErrorProperty);
            set => SetValue(HasValidationErrorProperty, value);
        }

        public string AccessibleDescription
        {
            get => (string) GetValue(AccessibleDescriptionProperty);
            private set => SetValue(AccessibleDescriptionProperty, value);
        }

        private static void OnTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is EditableField control)
            {
                control.UpdateValidation();
            }
        }

        private static void OnAccessibilityRelatedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is EditableField control)
            {
                control.UpdateAccessibleDescription();
            }
        }

        private void UpdateValidation()
        {
            // Null or empty text never counts as an error. Example: with MaxLength 10, an
            // 11-character Text gives true and the tooltip becomes "Text length must be less than
            // 10 characters."; 10 characters give false.
            var validationNewStatus = !string.IsNullOrEmpty(Text) && Text.Length > MaxLength;
            UpdateAccessibleDescription();
            // Only an actual change of state updates the error fields and announces, so further
            // typing while the text is already too long stays silent.
            if (HasValidationError != validationNewStatus)
            {
                HasValidationError = validationNewStatus;
                // Set to an empty string rather than null when the error goes away.
                ErrorToolTip = validationNewStatus ? $"Text length must be less than {MaxLength} characters." : string.Empty;

                // Rebuilt after both error fields hold their new values, so the text the
                // announcement refers to includes the current error message.
                UpdateAccessibleDescription();
                RaiseAnnouncement();
            }
        }

        /// <summary>
        /// Builds sentences in a fixed order: description, hint, required marker, then either the
        /// error or "Valid." when there is text. Example: Description "Name", Hint "Enter your full
        /// name", IsRequired true, no error and Text "A" give "Name. Enter your full name. " then
        /// the required-field resource text with ". ", then "Valid. ". Empty text with no error
        /// adds nothing about the state.
        /// </summary>
        private void UpdateAccessibleDescription()
        {
            var description = new System.Text.StringBuilder();

            if (!string.IsNullOrEmpty((Description)))
            {
                description.Append(Description);
                description.Append(". ");
            }

            if (!string.IsNullOrEmpty(Hint))
            {
                description.Append(Hint);
                description.Append(". ");
            }

            if (IsRequired)
            {
                description.Append(UI.Resources.General_RequiredField_AccessibleName);
                description.Append(". ");
            }

            if (HasValidationError)
            {
                description.Append("Validation error: ");
                description.Append(ErrorToolTip);
            }
            else if (!string.IsNullOrEmpty(Text))
            {
                description.Append("Valid. ");
            }

            AccessibleDescription = description.ToString();
        }

        private void RaiseAnnouncement()
        {
            // Announcing only while the inner box has focus keeps property changes made elsewhere,
            // such as from a view model, from interrupting the user. FromElement yields null when
            // no peer has been created yet, and the event is then skipped.
            if (MasterTextBox.IsFocused)
            {
                UIElementAutomationPeer.FromElement(MasterTextBox)?.RaiseAutomationEvent(AutomationEvents.LiveRegionChanged);
            }
        }
    }
}
