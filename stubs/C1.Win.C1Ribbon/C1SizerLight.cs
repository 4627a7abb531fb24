// Replacement for ComponentOne's C1SizerLight (C1.Win.C1Sizer), written from this project's callers:
// while auto-resize is on for a form, its controls keep their bounds in proportion to the form's client size.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Sizer
{
    public partial class C1SizerLight : Component, ISupportInitialize
    {
        private sealed class FormState
        {
            internal Size BaseSize;
            internal readonly Dictionary<Control, Rectangle> Bounds = new Dictionary<Control, Rectangle>();
        }

        private readonly Dictionary<Form, FormState> forms = new Dictionary<Form, FormState>();
        private bool resizing;

        public C1SizerLight()
        {
        }

        public C1SizerLight(IContainer container) : this()
        {
            container.Add(this);
        }

        public bool Enabled { get; set; } = true;

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>Turns proportional resizing of the form's controls on or off.</summary>
        public void SetAutoResize(Form form, bool value)
        {
            if (form == null || value == forms.ContainsKey(form))
            {
                return;
            }
            if (value)
            {
                forms[form] = new FormState();
                form.Load += FormLoad;
                form.Resize += FormResize;
            }
            else
            {
                forms.Remove(form);
                form.Load -= FormLoad;
                form.Resize -= FormResize;
            }
        }

        private void FormLoad(object sender, EventArgs e)
        {
            Form form = (Form)sender;
            FormState state;
            if (forms.TryGetValue(form, out state))
            {
                state.BaseSize = form.ClientSize;
                state.Bounds.Clear();
                Record(state, form, 1.0, 1.0);
            }
        }

        private void FormResize(object sender, EventArgs e)
        {
            Form form = (Form)sender;
            FormState state;
            if (!Enabled || resizing || !forms.TryGetValue(form, out state) || state.BaseSize.Width <= 0 || state.BaseSize.Height <= 0
                || form.WindowState == FormWindowState.Minimized)
            {
                return;
            }
            double fx = (double)form.ClientSize.Width / state.BaseSize.Width;
            double fy = (double)form.ClientSize.Height / state.BaseSize.Height;
            resizing = true;
            try
            {
                Record(state, form, fx, fy);
                Scale(state, form, fx, fy);
            }
            finally
            {
                resizing = false;
            }
        }

        /// <summary>The controls that are scaled: not docked, anchored top-left, inside plain containers.</summary>
        private static IEnumerable<Control> Scaled(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                if (c.Dock != DockStyle.None || c.Anchor != (AnchorStyles.Top | AnchorStyles.Left))
                {
                    continue;
                }
                yield return c;
                if (c is Panel || c is GroupBox)
                {
                    foreach (Control child in Scaled(c))
                    {
                        yield return child;
                    }
                }
            }
        }

        /// <summary>Records bounds (at scale 1) of controls not seen before.</summary>
        private static void Record(FormState state, Form form, double fx, double fy)
        {
            foreach (Control c in Scaled(form))
            {
                if (!state.Bounds.ContainsKey(c))
                {
                    Rectangle b = c.Bounds;
                    state.Bounds[c] = new Rectangle((int)(b.X / fx), (int)(b.Y / fy), (int)(b.Width / fx), (int)(b.Height / fy));
                }
            }
        }

        /// <summary>
        /// Only the bounds are scaled, from the sizes kept at scale 1, so fonts keep their size;
        /// the ComponentOne C1SizerLight also scales the fonts of the controls it resizes.
        /// </summary>
        private static void Scale(FormState state, Form form, double fx, double fy)
        {
            foreach (Control c in Scaled(form))
            {
                Rectangle b = state.Bounds[c];
                c.SetBounds((int)(b.X * fx), (int)(b.Y * fy), (int)(b.Width * fx), (int)(b.Height * fy));
            }
        }
    }
}
