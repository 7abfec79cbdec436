/*
 * Shows a dialog that reads the product's activation data when it loads and, only if the
 * application is activated, fills a read-only two-column grid with label and value rows: license
 * type name, activation code, activation date, expiry date and days remaining. The Close button
 * closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Licensing.Resources;
using Licensing.Schemas;

namespace Licensing
{
	public class F_ProductInfoActivation : Form
	{
		private IContainer components;
		private Label label1;
		private DataGridView dataGridView1;
		private Button button1;
		private DataGridViewTextBoxColumn Descripción;
		private DataGridViewTextBoxColumn Valor;

		public F_ProductInfoActivation()
		{
			InitializeComponent();
		}

		private void F_ProductInfoActivation_Load(object sender, EventArgs e)
		{
			ProductActivationInfo activationinfo = Activation.GetActivationData();
			// When the application is not activated, no rows are added and the grid stays empty.
			if (activationinfo.AplicaciónActivada)
			{
				dataGridView1.Rows.Add(new object[]
				{
					StringTable.GetString234(),
					getVersionName(activationinfo.LicenseType)
				});
				dataGridView1.Rows.Add(new object[]
				{
					StringTable.GetString235(),
					activationinfo.CodigodeActivacion.ToString()
				});
				dataGridView1.Rows.Add(new object[]
				{
					StringTable.GetString236(),
					activationinfo.FechaDeActivacion.ToShortDateString()
				});
				dataGridView1.Rows.Add(new object[]
				{
					StringTable.GetString237(),
					activationinfo.FechadeVencimiento.ToShortDateString()
				});
				dataGridView1.Rows.Add(new object[]
				{
					StringTable.GetString238(),
					Activation.RemainingDaysOfExpiration()
				});
			}
		}

		/// <summary>
		/// Maps a license type code to its display name; codes 51 and 68 share one name, and any
		/// unlisted code gets the same name as code 5.
		/// </summary>
		private string getVersionName(byte LicenseType)
		{
			switch (LicenseType)
			{
			case 1:
				return StringTable.GetString239();
			case 2:
				return StringTable.GetString240();
			case 3:
				return StringTable.GetString241();
			case 4:
				return StringTable.GetString242();
			case 5:
				return StringTable.GetString243();
			case 12:
				return StringTable.GetString244();
			case 51:
				return StringTable.GetString245();
			case 68:
				return StringTable.GetString245();
			}
			return StringTable.GetString243();
		}

		private void button1_Click(object sender, EventArgs e)
		{
			base.Close();
		}

		protected override void Dispose(bool disposing)
		{
			// The components container can be null, so it is disposed only when it exists.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the label, the grid with headers hidden and both columns frozen and read-only,
		/// and the button, and wires the Load handler that fills the grid.
		/// </summary>
		private void InitializeComponent()
		{
			DataGridViewCellStyle gridCellStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle descriptionCellStyle = new DataGridViewCellStyle();
			this.label1 = new Label();
			this.dataGridView1 = new DataGridView();
			this.Descripción = new DataGridViewTextBoxColumn();
			this.Valor = new DataGridViewTextBoxColumn();
			this.button1 = new Button();
			((ISupportInitialize)this.dataGridView1).BeginInit();
			this.SuspendLayout();
			this.label1.AutoSize = true;
			this.label1.Font = new Font(StringTable.GetString246(), 12f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new Point(8, 19);
			this.label1.Name = StringTable.GetString247();
			this.label1.Size = new Size(185, 20);
			this.label1.TabIndex = 0;
			this.label1.Text = StringTable.GetString248();
			this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView1.ColumnHeadersVisible = false;
			this.dataGridView1.Columns.AddRange(new DataGridViewColumn[]
			{
				this.Descripción,
				this.Valor
			});
			gridCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			gridCellStyle.BackColor = SystemColors.Window;
			gridCellStyle.Font = new Font(StringTable.GetString246(), 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			gridCellStyle.ForeColor = SystemColors.ControlText;
			gridCellStyle.SelectionBackColor = SystemColors.Highlight;
			gridCellStyle.SelectionForeColor = SystemColors.HighlightText;
			gridCellStyle.WrapMode = DataGridViewTriState.False;
			this.dataGridView1.DefaultCellStyle = gridCellStyle;
			this.dataGridView1.Location = new Point(12, 55);
			this.dataGridView1.Name = StringTable.GetString249();
			this.dataGridView1.RowHeadersVisible = false;
			this.dataGridView1.Size = new Size(484, 186);
			this.dataGridView1.TabIndex = 1;
			descriptionCellStyle.BackColor = Color.FromArgb(224, 224, 224);
			descriptionCellStyle.Font = new Font(StringTable.GetString246(), 9.75f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.Descripción.DefaultCellStyle = descriptionCellStyle;
			this.Descripción.Frozen = true;
			this.Descripción.HeaderText = StringTable.GetString250();
			this.Descripción.Name = StringTable.GetString251();
			this.Descripción.ReadOnly = true;
			this.Descripción.Width = 170;
			this.Valor.Frozen = true;
			this.Valor.HeaderText = StringTable.GetString252();
			this.Valor.Name = StringTable.GetString252();
			this.Valor.ReadOnly = true;
			this.Valor.Width = 335;
			this.button1.Font = new Font(StringTable.GetString246(), 12f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.button1.Location = new Point(388, 256);
			this.button1.Name = StringTable.GetString253();
			this.button1.Size = new Size(108, 29);
			this.button1.TabIndex = 2;
			this.button1.Text = StringTable.GetString254();
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new EventHandler(this.button1_Click);
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(505, 300);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.dataGridView1);
			this.Controls.Add(this.label1);
			this.MaximizeBox = false;
			this.MaximumSize = new Size(521, 339);
			this.MinimizeBox = false;
			this.Name = StringTable.GetString255();
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = StringTable.GetString256();
			this.Load += new EventHandler(this.F_ProductInfoActivation_Load);
			((ISupportInitialize)this.dataGridView1).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
