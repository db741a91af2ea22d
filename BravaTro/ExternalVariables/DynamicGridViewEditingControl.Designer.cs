namespace BravaTro.ExternalVariables
{
	partial class DynamicGridViewEditingControl
	{
		/// <summary> 
		/// Требуется переменная конструктора.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Освободить все используемые ресурсы.
		/// </summary>
		/// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Код, автоматически созданный конструктором компонентов

		/// <summary> 
		/// Обязательный метод для поддержки конструктора - не изменяйте 
		/// содержимое этого метода с помощью редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
            this.checkBox = new System.Windows.Forms.CheckBox();
            this.dateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.textBox = new System.Windows.Forms.TextBox();
            this.intNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.doubleNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.colorSelectButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.intNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.doubleNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // checkBox
            // 
            this.checkBox.AutoSize = true;
            this.checkBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkBox.Location = new System.Drawing.Point(0, 0);
            this.checkBox.Name = "checkBox";
            this.checkBox.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.checkBox.Size = new System.Drawing.Size(251, 171);
            this.checkBox.TabIndex = 0;
            this.checkBox.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.checkBox.UseVisualStyleBackColor = true;
            this.checkBox.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // dateTimePicker
            // 
            this.dateTimePicker.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dateTimePicker.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker.Location = new System.Drawing.Point(0, 0);
            this.dateTimePicker.Name = "dateTimePicker";
            this.dateTimePicker.Size = new System.Drawing.Size(251, 22);
            this.dateTimePicker.TabIndex = 1;
            this.dateTimePicker.ValueChanged += new System.EventHandler(this.dateTimePicker_ValueChanged);
            // 
            // textBox
            // 
            this.textBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox.Location = new System.Drawing.Point(0, 0);
            this.textBox.Name = "textBox";
            this.textBox.Size = new System.Drawing.Size(251, 22);
            this.textBox.TabIndex = 2;
            this.textBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // intNumericUpDown
            // 
            this.intNumericUpDown.Dock = System.Windows.Forms.DockStyle.Fill;
            this.intNumericUpDown.Location = new System.Drawing.Point(0, 0);
            this.intNumericUpDown.Name = "intNumericUpDown";
            this.intNumericUpDown.Size = new System.Drawing.Size(251, 22);
            this.intNumericUpDown.TabIndex = 3;
            this.intNumericUpDown.ValueChanged += new System.EventHandler(this.intNumericUpDown_ValueChanged);
            // 
            // doubleNumericUpDown
            // 
            this.doubleNumericUpDown.DecimalPlaces = 5;
            this.doubleNumericUpDown.Dock = System.Windows.Forms.DockStyle.Fill;
            this.doubleNumericUpDown.Location = new System.Drawing.Point(0, 0);
            this.doubleNumericUpDown.Name = "doubleNumericUpDown";
            this.doubleNumericUpDown.Size = new System.Drawing.Size(251, 22);
            this.doubleNumericUpDown.TabIndex = 4;
            this.doubleNumericUpDown.ValueChanged += new System.EventHandler(this.doubleNumericUpDown_ValueChanged);
            // 
            // colorSelectButton
            // 
            this.colorSelectButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.colorSelectButton.FlatAppearance.BorderSize = 0;
            this.colorSelectButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.colorSelectButton.Location = new System.Drawing.Point(0, 0);
            this.colorSelectButton.Name = "colorSelectButton";
            this.colorSelectButton.Size = new System.Drawing.Size(251, 171);
            this.colorSelectButton.TabIndex = 5;
            this.colorSelectButton.Text = "Click to choose color...";
            this.colorSelectButton.UseVisualStyleBackColor = true;
            this.colorSelectButton.Click += new System.EventHandler(this.colorSelectButton_Click);
            // 
            // DynamicGridViewEditingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.doubleNumericUpDown);
            this.Controls.Add(this.intNumericUpDown);
            this.Controls.Add(this.textBox);
            this.Controls.Add(this.dateTimePicker);
            this.Controls.Add(this.checkBox);
            this.Controls.Add(this.colorSelectButton);
            this.Name = "DynamicGridViewEditingControl";
            this.Size = new System.Drawing.Size(251, 171);
            ((System.ComponentModel.ISupportInitialize)(this.intNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.doubleNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.CheckBox checkBox;
		private System.Windows.Forms.DateTimePicker dateTimePicker;
		private System.Windows.Forms.TextBox textBox;
		private System.Windows.Forms.NumericUpDown intNumericUpDown;
		private System.Windows.Forms.NumericUpDown doubleNumericUpDown;
		private System.Windows.Forms.Button colorSelectButton;
	}
}
