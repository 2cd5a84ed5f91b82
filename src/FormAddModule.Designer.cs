namespace AdminTool
{
    partial class FormAddModule
    {
        private System.ComponentModel.IContainer components = null;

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
            this.button_NewModule = new System.Windows.Forms.Button();
            this.button_OldModule = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button_NewModule
            // 
            this.button_NewModule.Font = new System.Drawing.Font("SimHei", 26.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_NewModule.Location = new System.Drawing.Point(44, 64);
            this.button_NewModule.Name = "button_NewModule";
            this.button_NewModule.Size = new System.Drawing.Size(200, 240);
            this.button_NewModule.TabIndex = 0;
            this.button_NewModule.Text = "New Module";
            this.button_NewModule.UseVisualStyleBackColor = true;
            this.button_NewModule.Click += new System.EventHandler(this.button_NewModule_Click);
            // 
            // button_OldModule
            // 
            this.button_OldModule.Font = new System.Drawing.Font("SimHei", 26.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_OldModule.Location = new System.Drawing.Point(276, 64);
            this.button_OldModule.Name = "button_OldModule";
            this.button_OldModule.Size = new System.Drawing.Size(200, 240);
            this.button_OldModule.TabIndex = 1;
            this.button_OldModule.Text = "Exist Module From List";
            this.button_OldModule.UseVisualStyleBackColor = true;
            this.button_OldModule.Click += new System.EventHandler(this.button_OldModule_Click);
            // 
            // FormAddModule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(534, 381);
            this.Controls.Add(this.button_OldModule);
            this.Controls.Add(this.button_NewModule);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAddModule";
            this.Text = "FormAddModule";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormAddModule_FormClosed);
            this.Load += new System.EventHandler(this.FormAddModule_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button button_NewModule;
        private System.Windows.Forms.Button button_OldModule;
    }
}
