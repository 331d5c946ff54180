/*
 * Base Windows Forms window with a fixed client size, an icon loaded from resources and a centred
 * start position; its tooltip lives in the components container, so Dispose releases it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Tools;

namespace Tools
{
    public class FormTemplate : Form
    {
        private System.ComponentModel.IContainer components = null;
        private ToolTip toolTip1;

        public FormTemplate()
        {
            InitializeComponent();
        }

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTemplate));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // FormTemplate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormTemplate";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FormTemplate";
            this.ResumeLayout(false);
        }
    }
}
