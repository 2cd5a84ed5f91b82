using System;
using System.Windows.Forms;

namespace AdminTool
{
	partial class FormMain
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		#region Windows Forms Designer generated code
		
		Button button_Exit;
		private Timer autoTestTimer;
		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.button_Exit = new System.Windows.Forms.Button();
            this.autoTestTimer = new System.Windows.Forms.Timer(this.components);
            this.button_AutoConfig = new System.Windows.Forms.Button();
            this.button_AddModule = new System.Windows.Forms.Button();
            this.button_CommonSetting = new System.Windows.Forms.Button();
            this.button_Save = new System.Windows.Forms.Button();
            this.button_CancelAdd = new System.Windows.Forms.Button();
            this.button_BackToDefault = new System.Windows.Forms.Button();
            this.SuspendLayout();
            button_Exit.Location = new System.Drawing.Point(617, 249);
            button_Exit.Margin = new System.Windows.Forms.Padding(2);
            button_Exit.Name = "button_Exit";
            button_Exit.Size = new System.Drawing.Size(75, 47);
            button_Exit.TabIndex = 0;
            button_Exit.Text = "Exit";
            button_Exit.UseVisualStyleBackColor = true;
            button_Exit.Click += new System.EventHandler(this.button_Exit_Click);
            // 
            // autoTestTimer
            // 
            this.autoTestTimer.Interval = 1000;
            // 
            // button_AutoConfig
            // 
            this.button_AutoConfig.Location = new System.Drawing.Point(213, 249);
            this.button_AutoConfig.Name = "button_AutoConfig";
            this.button_AutoConfig.Size = new System.Drawing.Size(75, 47);
            this.button_AutoConfig.TabIndex = 1;
            this.button_AutoConfig.Text = "Auto";
            this.button_AutoConfig.UseVisualStyleBackColor = true;
            this.button_AutoConfig.Click += new System.EventHandler(this.button_AutoConfig_Click);
            // 
            // button_AddModule
            // 
            this.button_AddModule.Location = new System.Drawing.Point(294, 249);
            this.button_AddModule.Name = "button_AddModule";
            this.button_AddModule.Size = new System.Drawing.Size(75, 47);
            this.button_AddModule.TabIndex = 2;
            this.button_AddModule.Text = "Add";
            this.button_AddModule.UseVisualStyleBackColor = true;
            this.button_AddModule.Click += new System.EventHandler(this.button_AddModule_Click);
            // 
            // button_CommonSetting
            // 
            this.button_CommonSetting.Location = new System.Drawing.Point(375, 249);
            this.button_CommonSetting.Name = "button_CommonSetting";
            this.button_CommonSetting.Size = new System.Drawing.Size(75, 47);
            this.button_CommonSetting.TabIndex = 3;
            this.button_CommonSetting.Text = "Common";
            this.button_CommonSetting.UseVisualStyleBackColor = true;
            this.button_CommonSetting.Click += new System.EventHandler(this.button_CommonSetting_Click);
            // 
            // button_Save
            // 
            this.button_Save.Location = new System.Drawing.Point(456, 249);
            this.button_Save.Name = "button_Save";
            this.button_Save.Size = new System.Drawing.Size(75, 47);
            this.button_Save.TabIndex = 4;
            this.button_Save.Text = "Save";
            this.button_Save.UseVisualStyleBackColor = true;
            this.button_Save.Click += new System.EventHandler(this.button_Save_Click);
            // 
            // button_CancelAdd
            // 
            this.button_CancelAdd.Location = new System.Drawing.Point(697, 249);
            this.button_CancelAdd.Name = "button_CancelAdd";
            this.button_CancelAdd.Size = new System.Drawing.Size(75, 47);
            this.button_CancelAdd.TabIndex = 5;
            this.button_CancelAdd.Text = "Cancel";
            this.button_CancelAdd.UseVisualStyleBackColor = true;
            this.button_CancelAdd.Visible = false;
            this.button_CancelAdd.Click += new System.EventHandler(this.button_CancelAdd_Click);
            // 
            // button_BackToDefault
            // 
            this.button_BackToDefault.Location = new System.Drawing.Point(537, 249);
            this.button_BackToDefault.Name = "button_BackToDefault";
            this.button_BackToDefault.Size = new System.Drawing.Size(75, 47);
            this.button_BackToDefault.TabIndex = 6;
            this.button_BackToDefault.Text = "Default";
            this.button_BackToDefault.UseVisualStyleBackColor = true;
            this.button_BackToDefault.Click += new System.EventHandler(this.button_BackToDefault_Click);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1028, 594);
            this.Controls.Add(this.button_BackToDefault);
            this.Controls.Add(this.button_CancelAdd);
            this.Controls.Add(this.button_Save);
            this.Controls.Add(this.button_CommonSetting);
            this.Controls.Add(this.button_AddModule);
            this.Controls.Add(this.button_AutoConfig);
            this.Controls.Add(this.button_Exit);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.Name = "FormMain";
            this.Text = "iMT";
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.Shown += new System.EventHandler(this.FormMain_Shown);
            this.ResumeLayout(false);

		}
        Button button_AutoConfig;
        Button button_AddModule;
        Button button_CommonSetting;
        Button button_Save;
        Button button_CancelAdd;
        Button button_BackToDefault;



		#endregion
	}
}
