namespace ServerTSD
{
    partial class Form4
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView listView1;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.listView1 = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Size = new System.Drawing.Size(484, 24);
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // listView1
            // 
            this.listView1.Columns.Add("Код", 80);
            this.listView1.Columns.Add("IP", 110);
            this.listView1.Columns.Add("Начало", 140);
            this.listView1.Columns.Add("Последняя активность", 140);
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.FullRowSelect = true;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // Form4
            // 
            this.ClientSize = new System.Drawing.Size(484, 261);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.label1);
            this.Name = "Form4";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Активные соединения";
            this.Load += new System.EventHandler(this.Form4_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
