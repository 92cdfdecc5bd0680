/*
 * Draws a push button element with themed visual-style renderers, picking one by a state field
 * that the mouse handlers update. Each mouse handler sets the state, calls Invalidate so the new
 * look is repainted, then forwards to the base Element handler. OnPaint fills ClipRectangle with
 * the chosen themed background before base painting.
 */
using System.Drawing;
using System.Windows.Forms;
using Spark.Windows.Elements;

namespace Spark.Windows.Elements
{
    public class Button : Element
    {
        /// <summary>
        /// Values 0 to 4 must follow the order of the renderer array, since OnPaint indexes it by
        /// casting the state; Hot = 2, for example, selects the third renderer, PushButton.Hot.
        /// </summary>
        private enum ButtonState
        {
            Default = 0,
            Disabled = 1,
            Hot = 2,
            Normal = 3,
            Pressed = 4
        }

        private ButtonState state;
        private System.Windows.Forms.VisualStyles.VisualStyleRenderer[] renderer;

        public Button()
        {
            state = ButtonState.Normal;
            renderer = new System.Windows.Forms.VisualStyles.VisualStyleRenderer[]{
                new System.Windows.Forms.VisualStyles.VisualStyleRenderer
                    (System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Default),
                new System.Windows.Forms.VisualStyles.VisualStyleRenderer
                    (System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Disabled),
                new System.Windows.Forms.VisualStyles.VisualStyleRenderer
                    (System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Hot),
                new System.Windows.Forms.VisualStyles.VisualStyleRenderer
                    (System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Normal),
                new System.Windows.Forms.VisualStyles.VisualStyleRenderer
                    (System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Pressed)
            };
        }

        internal override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            // Drawing the background first lets the base painting sit on top of it.
            renderer[(int)state].DrawBackground(g, this.ClipRectangle);

            base.OnPaint(e);
        }

        internal override void OnMouseEnter(MouseEventArgs e)
        {
            // A pointer that enters with a mouse button already held shows Pressed rather than
            // Hot.
            state = e.Button == MouseButtons.None ? ButtonState.Hot : ButtonState.Pressed;
            Invalidate();
            base.OnMouseEnter(e);
        }

        internal override void OnMouseLeave(MouseEventArgs e)
        {
            state = ButtonState.Normal;
            Invalidate();
            base.OnMouseLeave(e);
        }

        internal override void OnMouseDown(MouseEventArgs e)
        {
            state = ButtonState.Pressed;
            Invalidate();
            base.OnMouseDown(e);
        }

        internal override void OnMouseUp(MouseEventArgs e)
        {
            // After release the pointer is still over the button, so the state returns to Hot
            // rather than Normal.
            state = ButtonState.Hot;
            Invalidate();
            base.OnMouseUp(e);
        }
    }
}
