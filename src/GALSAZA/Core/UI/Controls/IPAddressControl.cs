using System;
using System.Drawing;
using System.Windows.Forms;

namespace GALSAZA.Core.UI.Controls
{
    /// <summary>
    /// Eingabefeld für eine IP-Adresse: vier Zahlenfelder von 0 bis 255 mit Punkten dazwischen.
    /// </summary>
    public class IPAddressControl : UserControl
    {
        private const int DotWidth = 8;

        private readonly TextBox[] _fields = new TextBox[4];
        private readonly Label[] _dots = new Label[3];
        private readonly int[] _values = new int[4];

        /// <summary>
        /// Wird ausgelöst, wenn sich der Wert eines Feldes ändert.
        /// </summary>
        public event EventHandler<FieldChangedEventArgs> FieldChanged;

        /// <summary>
        /// Ein neues Eingabefeld mit der Adresse 0.0.0.0 erstellen.
        /// </summary>
        public IPAddressControl()
        {
            BackColor = SystemColors.Window;
            BorderStyle = BorderStyle.Fixed3D;
            for (int index = 0; index < _fields.Length; index++)
            {
                if (index > 0)
                {
                    _dots[index - 1] = new Label { Text = ".", TextAlign = ContentAlignment.MiddleCenter };
                }
                TextBox field = new TextBox { BorderStyle = BorderStyle.None, MaxLength = 3, Text = "0", TextAlign = HorizontalAlignment.Center };
                int fieldIndex = index;
                field.KeyPress += OnFieldKeyPress;
                field.TextChanged += delegate { OnFieldTextChanged(fieldIndex); };
                _fields[index] = field;
            }
            // Added once all exist, since adding lays them out.
            Controls.AddRange(_fields);
            Controls.AddRange(_dots);
        }

        /// <summary>
        /// Die Adresse in der Punktschreibweise, z. B. "192.168.0.1".
        /// </summary>
        public override string Text
        {
            get
            {
                return string.Join(".", _values);
            }
            set
            {
                string[] parts = (value ?? "").Split('.');
                for (int index = 0; index < _fields.Length; index++)
                {
                    _fields[index].Text = index < parts.Length ? parts[index] : "0";
                }
            }
        }

        /// <summary>
        /// Nur Ziffern und Steuerzeichen wie die Rücktaste zulassen.
        /// </summary>
        private void OnFieldKeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = !char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar);
        }

        /// <summary>
        /// Den Wert eines Feldes übernehmen, auf 255 begrenzen und die Änderung melden.
        /// </summary>
        private void OnFieldTextChanged(int index)
        {
            int value;
            int.TryParse(_fields[index].Text, out value);
            if (value > 255)
            {
                value = 255;
                _fields[index].Text = "255";
            }
            if (value != _values[index])
            {
                _values[index] = value;
                EventHandler<FieldChangedEventArgs> handler = FieldChanged;
                if (handler != null)
                {
                    handler(this, new FieldChangedEventArgs(index, value));
                }
            }
        }

        /// <summary>
        /// Die Felder und Punkte gleichmäßig über die Breite verteilen.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int fieldWidth = (ClientSize.Width - _dots.Length * DotWidth) / _fields.Length;
            for (int index = 0; index < _fields.Length; index++)
            {
                int left = index * (fieldWidth + DotWidth);
                _fields[index].SetBounds(left, (ClientSize.Height - _fields[index].Height) / 2, fieldWidth, _fields[index].Height);
                if (index > 0)
                {
                    _dots[index - 1].SetBounds(left - DotWidth, 0, DotWidth, ClientSize.Height);
                }
            }
        }
    }
}
