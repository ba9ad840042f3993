// Stand-in for Unity's UI InputField: text (validated, limited), label and placeholder, focus, typing from Input.inputString, onValueChanged/onEndEdit.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable, ISelectHandler, IDeselectHandler, IPointerClickHandler, ISubmitHandler
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
        public enum CharacterValidation { None, Integer, Decimal, Alphanumeric, Name, EmailAddress }
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] protected Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] ContentType m_ContentType = ContentType.Standard;
        [SerializeField] CharacterValidation m_CharacterValidation = CharacterValidation.None;
        [SerializeField] LineType m_LineType = LineType.SingleLine;
        [SerializeField] int m_CharacterLimit;
        [SerializeField] bool m_ReadOnly;
        [SerializeField] protected string m_Text = "";
        public char asteriskChar = '*';
        SubmitEvent m_OnEndEdit = new SubmitEvent();
        OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        bool m_Focused;
        bool m_WasCanceled;
        string m_TexteAvantEdition = "";

        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; UpdateLabel(); } }
        public Graphic placeholder { get { return m_Placeholder; } set { m_Placeholder = value; UpdateLabel(); } }
        public int characterLimit { get { return m_CharacterLimit; } set { m_CharacterLimit = Mathf.Max(0, value); } }
        public bool readOnly { get { return m_ReadOnly; } set { m_ReadOnly = value; } }
        public LineType lineType { get { return m_LineType; } set { m_LineType = value; } }
        public bool multiLine { get { return m_LineType != LineType.SingleLine; } }
        public bool isFocused { get { return m_Focused; } }
        public bool wasCanceled { get { return m_WasCanceled; } }
        public CharacterValidation characterValidation { get { return m_CharacterValidation; } set { m_CharacterValidation = value; } }

        public ContentType contentType
        {
            get { return m_ContentType; }
            set
            {
                m_ContentType = value;
                // Only characterValidation follows the content type here, while Unity's InputField
                // also sets lineType, inputType and keyboardType, for example single line for
                // IntegerNumber.
                switch (value)
                {
                    case ContentType.IntegerNumber: case ContentType.Pin: m_CharacterValidation = CharacterValidation.Integer; break;
                    case ContentType.DecimalNumber: m_CharacterValidation = CharacterValidation.Decimal; break;
                    case ContentType.Alphanumeric: m_CharacterValidation = CharacterValidation.Alphanumeric; break;
                    case ContentType.Name: m_CharacterValidation = CharacterValidation.Name; break;
                    case ContentType.EmailAddress: m_CharacterValidation = CharacterValidation.EmailAddress; break;
                    case ContentType.Custom: break;
                    default: m_CharacterValidation = CharacterValidation.None; break;
                }
            }
        }

        public string text
        {
            get { return m_Text; }
            set
            {
                if (value == null) value = "";
                value = value.Replace("\0", "");
                if (m_LineType == LineType.SingleLine) value = value.Replace("\n", "").Replace("\t", "");
                string filtre = "";
                foreach (char c in value)
                {
                    if (m_CharacterLimit > 0 && filtre.Length >= m_CharacterLimit) break;
                    if (Valide(filtre, c)) filtre += c;
                }
                if (filtre == m_Text) return;
                m_Text = filtre;
                m_OnValueChanged.Invoke(m_Text);
                UpdateLabel();
            }
        }

        bool Valide(string texte, char c)
        {
            switch (m_CharacterValidation)
            {
                case CharacterValidation.Integer:
                    return char.IsDigit(c) || (c == '-' && texte.Length == 0);
                case CharacterValidation.Decimal:
                    return char.IsDigit(c) || (c == '-' && texte.Length == 0) || (c == '.' && !texte.Contains("."));
                case CharacterValidation.Alphanumeric:
                    return char.IsLetterOrDigit(c);
                // Name and EmailAddress fall through to this case and accept every character,
                // unlike Unity's InputField, which applies its own rules for those validations.
                default:
                    return true;
            }
        }

        void UpdateLabel()
        {
            if (m_TextComponent != null)
                m_TextComponent.text = m_ContentType == ContentType.Password || m_ContentType == ContentType.Pin ? new string(asteriskChar, m_Text.Length) : m_Text;
            if (m_Placeholder != null) m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
        }

        void OnEnable() { UpdateLabel(); }
        void OnDisable() { DeactivateInputField(); }

        public void ActivateInputField()
        {
            if (m_Focused || !IsActive() || !IsInteractable()) return;
            // Focus starts at once here, while Unity's InputField only marks itself for activation
            // and takes focus on its next update.
            m_Focused = true;
            m_WasCanceled = false;
            m_TexteAvantEdition = m_Text;
        }

        public void DeactivateInputField()
        {
            if (!m_Focused) return;
            m_Focused = false;
            m_OnEndEdit.Invoke(m_Text);
        }

        // La frappe du clavier pendant la saisie : caractères, retour arrière, Entrée (fin de saisie), Échap (annulation).
        void LateUpdate()
        {
            if (!m_Focused || m_ReadOnly) return;
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                m_WasCanceled = true;
                text = m_TexteAvantEdition;
                DeactivateInputField();
                return;
            }
            string saisie = Input.inputString;
            if (string.IsNullOrEmpty(saisie)) return;
            string nouveau = m_Text;
            // Typed characters always go on the end of the text and backspace drops the last one,
            // unlike Unity, which inserts and deletes at the caret and replaces any selection.
            foreach (char c in saisie)
            {
                if (c == '\b') { if (nouveau.Length > 0) nouveau = nouveau.Substring(0, nouveau.Length - 1); }
                else if ((c == '\n' || c == '\r') && m_LineType != LineType.MultiLineNewline)
                {
                    text = nouveau;
                    DeactivateInputField();
                    return;
                }
                else if (Valide(nouveau, c) && (m_CharacterLimit == 0 || nouveau.Length < m_CharacterLimit)) nouveau += c;
            }
            text = nouveau;
        }

        public virtual void OnSelect(BaseEventData eventData) { ActivateInputField(); }
        public virtual void OnDeselect(BaseEventData eventData) { DeactivateInputField(); }
        public virtual void OnSubmit(BaseEventData eventData) { if (!m_Focused) ActivateInputField(); }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            ActivateInputField();
        }
    }
}
