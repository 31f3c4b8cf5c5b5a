namespace DHT
{
    partial class DHTMainForm
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.axJVLink1 = new AxJVDTLabLib.AxJVLink();
            this.lblRace = new System.Windows.Forms.Label();
            this.txtRace = new System.Windows.Forms.TextBox();
            this.lblRaceNo = new System.Windows.Forms.Label();
            this.nudRaceNo = new System.Windows.Forms.NumericUpDown();
            this.btnGet = new System.Windows.Forms.Button();
            this.rtbData = new System.Windows.Forms.RichTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudRaceNo)).BeginInit();
            this.SuspendLayout();
            // 
            // axJVLink1
            // 
            this.axJVLink1.Location = new System.Drawing.Point(560, 12);
            this.axJVLink1.Name = "axJVLink1";
            this.axJVLink1.Size = new System.Drawing.Size(24, 24);
            this.axJVLink1.TabIndex = 6;
            // 
            // lblRace
            // 
            this.lblRace.AutoSize = true;
            this.lblRace.Location = new System.Drawing.Point(12, 15);
            this.lblRace.Name = "lblRace";
            this.lblRace.Size = new System.Drawing.Size(60, 12);
            this.lblRace.TabIndex = 0;
            this.lblRace.Text = "レースキー";
            // 
            // txtRace
            // 
            this.txtRace.Location = new System.Drawing.Point(90, 12);
            this.txtRace.MaxLength = 14;
            this.txtRace.Name = "txtRace";
            this.txtRace.Size = new System.Drawing.Size(130, 19);
            this.txtRace.TabIndex = 1;
            // 
            // lblRaceNo
            // 
            this.lblRaceNo.AutoSize = true;
            this.lblRaceNo.Location = new System.Drawing.Point(240, 15);
            this.lblRaceNo.Name = "lblRaceNo";
            this.lblRaceNo.Size = new System.Drawing.Size(60, 12);
            this.lblRaceNo.TabIndex = 2;
            this.lblRaceNo.Text = "レース番号";
            // 
            // nudRaceNo
            // 
            this.nudRaceNo.Location = new System.Drawing.Point(320, 12);
            this.nudRaceNo.Maximum = new decimal(new int[] { 12, 0, 0, 0 });
            this.nudRaceNo.Name = "nudRaceNo";
            this.nudRaceNo.Size = new System.Drawing.Size(50, 19);
            this.nudRaceNo.TabIndex = 3;
            // 
            // btnGet
            // 
            this.btnGet.Location = new System.Drawing.Point(390, 10);
            this.btnGet.Name = "btnGet";
            this.btnGet.Size = new System.Drawing.Size(75, 23);
            this.btnGet.TabIndex = 4;
            this.btnGet.Text = "取得";
            this.btnGet.UseVisualStyleBackColor = true;
            this.btnGet.Click += new System.EventHandler(this.btnGet_Click);
            // 
            // rtbData
            // 
            this.rtbData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbData.Location = new System.Drawing.Point(12, 45);
            this.rtbData.Name = "rtbData";
            this.rtbData.Size = new System.Drawing.Size(572, 400);
            this.rtbData.TabIndex = 5;
            this.rtbData.Text = "";
            // 
            // DHTMainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(596, 457);
            this.Controls.Add(this.axJVLink1);
            this.Controls.Add(this.rtbData);
            this.Controls.Add(this.btnGet);
            this.Controls.Add(this.nudRaceNo);
            this.Controls.Add(this.lblRaceNo);
            this.Controls.Add(this.txtRace);
            this.Controls.Add(this.lblRace);
            this.Name = "DHTMainForm";
            this.Text = "DHT 速報オッズ(単複枠)取得";
            this.Load += new System.EventHandler(this.DHTMainForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudRaceNo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private AxJVDTLabLib.AxJVLink axJVLink1;
        private System.Windows.Forms.Label lblRace;
        private System.Windows.Forms.TextBox txtRace;
        private System.Windows.Forms.Label lblRaceNo;
        private System.Windows.Forms.NumericUpDown nudRaceNo;
        private System.Windows.Forms.Button btnGet;
        private System.Windows.Forms.RichTextBox rtbData;
    }
}
