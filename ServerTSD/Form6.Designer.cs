namespace ServerTSD
{
    partial class Form6
    {
        private System.Windows.Forms.ListBox listBox1;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox1.FormattingEnabled = true;
            // 
            // Form6
            // 
            this.ClientSize = new System.Drawing.Size(304, 141);
            this.Controls.Add(this.listBox1);
            this.Name = "Form6";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Установка клиента";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
