namespace Marshrut
{
    partial class main
    {
        private System.Windows.Forms.Label label1;
        internal System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label2;
        internal System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.Label label3;
        internal System.Windows.Forms.TextBox textBox3;
        private System.Windows.Forms.Label label4;
        internal System.Windows.Forms.TextBox textBox4;
        internal System.Windows.Forms.Button button1;
        internal System.Windows.Forms.Button button2;
        internal System.Windows.Forms.ListBox listBox1;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox3 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBox4 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(4, 9);
            this.label1.AutoSize = true;
            this.label1.Text = "Сервер";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(78, 6);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(154, 21);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(4, 35);
            this.label2.AutoSize = true;
            this.label2.Text = "Порт";
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(78, 32);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(154, 21);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(4, 61);
            this.label3.AutoSize = true;
            this.label3.Text = "Событие";
            // 
            // textBox3
            // 
            this.textBox3.Location = new System.Drawing.Point(78, 58);
            this.textBox3.Name = "textBox3";
            this.textBox3.Size = new System.Drawing.Size(154, 21);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(4, 87);
            this.label4.AutoSize = true;
            this.label4.Text = "Данные";
            // 
            // textBox4
            // 
            this.textBox4.Location = new System.Drawing.Point(78, 84);
            this.textBox4.Name = "textBox4";
            this.textBox4.Size = new System.Drawing.Size(154, 21);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(4, 112);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(112, 24);
            this.button1.Text = "Отправить";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(120, 112);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(112, 24);
            this.button2.Text = "Получить список";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // listBox1
            // 
            this.listBox1.Location = new System.Drawing.Point(4, 142);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(228, 140);
            // 
            // main
            // 
            this.ClientSize = new System.Drawing.Size(238, 290);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textBox3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textBox4);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.listBox1);
            this.Name = "main";
            this.Text = "Маршрут";
            this.Closed += new System.EventHandler(this.main_Closed);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
