using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Common_Lib
{
    /// <summary>
    /// Scales a form's controls, and their fonts, with the form.
    /// </summary>
    public class AutoSizeFormUtil
    {
        private static readonly Dictionary<Control, Rectangle> bounds = new Dictionary<Control, Rectangle>();
        private static readonly Dictionary<Control, float> fontSizes = new Dictionary<Control, float>();
        private static readonly Dictionary<Form, Size> formSizes = new Dictionary<Form, Size>();

        /// <summary>
        /// Remembers the form's size and each control's bounds and font size.
        /// </summary>
        public static void controlInitializeSize(Form form)
        {
            formSizes[form] = form.ClientSize;
            Remember(form.Controls);
        }

        private static void Remember(Control.ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                bounds[control] = control.Bounds;
                fontSizes[control] = control.Font.Size;
                Remember(control.Controls);
            }
        }

        /// <summary>
        /// Scales the remembered controls to the form's new size; a form not remembered yet, or
        /// minimised to nothing, is left as it is.
        /// </summary>
        public static void controlAutoSize(Form form)
        {
            if (!formSizes.TryGetValue(form, out Size size) || form.ClientSize.Width == 0 || form.ClientSize.Height == 0)
            {
                return;
            }
            Scale(form.Controls, (float)form.ClientSize.Width / size.Width, (float)form.ClientSize.Height / size.Height);
        }

        private static void Scale(Control.ControlCollection controls, float x, float y)
        {
            foreach (Control control in controls)
            {
                if (bounds.TryGetValue(control, out Rectangle rect))
                {
                    control.Bounds = new Rectangle((int)(rect.X * x), (int)(rect.Y * y), (int)(rect.Width * x), (int)(rect.Height * y));
                    control.Font = new Font(control.Font.FontFamily, fontSizes[control] * Math.Min(x, y), control.Font.Style, control.Font.Unit);
                }
                Scale(control.Controls, x, y);
            }
        }
    }
}
