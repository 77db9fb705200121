namespace ServerTSD
{
    partial class Form5
    {
        private System.Windows.Forms.ListView listView1;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.listView1 = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Columns.Add("Код", 100);
            this.listView1.Columns.Add("Последняя активность", 160);
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.FullRowSelect = true;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // Form5
            // 
            this.ClientSize = new System.Drawing.Size(304, 261);
            this.Controls.Add(this.listView1);
            this.Name = "Form5";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Обрывы соединений";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
