/*
 * Setup dialog for the chess plugin that reads and writes the Chess section of MediaPortal.xml.
 * The constructor builds the controls and loads the saved engine, theme and protocol, plus the
 * skin name. The Load handler fills the style list from the skin's media\chess subfolders and the
 * engine list from the config chess subfolders, then selects the saved entries. Picking a style
 * shows preview images from its folder; Save writes the choices and closes, while Cancel closes
 * without writing.
 */
using System.Drawing;
using System.Windows.Forms;
using MediaPortal.Util;
using System;
using System.IO;
using MediaPortal.Configuration;
using MediaPortal.Profile;
using MediaPortal.GUI.Library;

namespace Chess
{
    public class ChessSetupForm : System.Windows.Forms.Form
  {
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.RadioButton selProt1;
    private System.Windows.Forms.RadioButton selProt2;
    private System.Windows.Forms.Button btnSave;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.PictureBox picBoard;
    private System.Windows.Forms.PictureBox picStone1;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.PictureBox picStone2;
    private System.Windows.Forms.ComboBox cmbStyles;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.ComboBox cmbEngine;
    private System.Windows.Forms.GroupBox Protocol;
    
    /// <summary>
    /// Cached by LoadSettings; skin must be set before GetStyles and SetPreview build their folder
    /// paths.
    /// </summary>
    string skin = string.Empty;
    string style = string.Empty;
    string engine = string.Empty;

    public ChessSetupForm()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
      LoadSettings();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.selProt1 = new System.Windows.Forms.RadioButton();
      this.selProt2 = new System.Windows.Forms.RadioButton();
      this.btnSave = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.picBoard = new System.Windows.Forms.PictureBox();
      this.picStone1 = new System.Windows.Forms.PictureBox();
      this.label4 = new System.Windows.Forms.Label();
      this.picStone2 = new System.Windows.Forms.PictureBox();
      this.cmbStyles = new System.Windows.Forms.ComboBox();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.label3 = new System.Windows.Forms.Label();
      this.cmbEngine = new System.Windows.Forms.ComboBox();
      this.Protocol = new System.Windows.Forms.GroupBox();
      ((System.ComponentModel.ISupportInitialize)(this.picBoard)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picStone1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picStone2)).BeginInit();
      this.groupBox1.SuspendLayout();
      this.Protocol.SuspendLayout();
      this.SuspendLayout();
      // 
      // selProt1
      // 
      this.selProt1.AutoSize = true;
      this.selProt1.Location = new System.Drawing.Point(10, 21);
      this.selProt1.Name = "selProt1";
      this.selProt1.Size = new System.Drawing.Size(82, 20);
      this.selProt1.TabIndex = 3;
      this.selProt1.Text = "Version 1";
      this.selProt1.UseVisualStyleBackColor = true;
      // 
      // selProt2
      // 
      this.selProt2.AutoSize = true;
      this.selProt2.Checked = true;
      this.selProt2.Location = new System.Drawing.Point(10, 39);
      this.selProt2.Name = "selProt2";
      this.selProt2.Size = new System.Drawing.Size(82, 20);
      this.selProt2.TabIndex = 4;
      this.selProt2.TabStop = true;
      this.selProt2.Text = "Version 2";
      this.selProt2.UseVisualStyleBackColor = true;
      // 
      // btnSave
      // 
      this.btnSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.btnSave.Location = new System.Drawing.Point(12, 387);
      this.btnSave.Name = "btnSave";
      this.btnSave.Size = new System.Drawing.Size(72, 27);
      this.btnSave.TabIndex = 5;
      this.btnSave.Text = "Save";
      this.btnSave.UseVisualStyleBackColor = true;
      this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.btnCancel.Location = new System.Drawing.Point(472, 387);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(68, 27);
      this.btnCancel.TabIndex = 6;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // picBoard
      // 
      this.picBoard.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.picBoard.Location = new System.Drawing.Point(78, 84);
      this.picBoard.Name = "picBoard";
      this.picBoard.Size = new System.Drawing.Size(201, 181);
      this.picBoard.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.picBoard.TabIndex = 11;
      this.picBoard.TabStop = false;
      this.picBoard.Visible = false;
      // 
      // picStone1
      // 
      this.picStone1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.picStone1.Location = new System.Drawing.Point(316, 83);
      this.picStone1.Name = "picStone1";
      this.picStone1.Size = new System.Drawing.Size(64, 64);
      this.picStone1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.picStone1.TabIndex = 12;
      this.picStone1.TabStop = false;
      this.picStone1.Visible = false;
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label4.Location = new System.Drawing.Point(7, 81);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(56, 16);
      this.label4.TabIndex = 13;
      this.label4.Text = "Preview";
      // 
      // picStone2
      // 
      this.picStone2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.picStone2.Location = new System.Drawing.Point(399, 83);
      this.picStone2.Name = "picStone2";
      this.picStone2.Size = new System.Drawing.Size(64, 64);
      this.picStone2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.picStone2.TabIndex = 14;
      this.picStone2.TabStop = false;
      this.picStone2.Visible = false;
      // 
      // cmbStyles
      // 
      this.cmbStyles.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.cmbStyles.FormattingEnabled = true;
      this.cmbStyles.Location = new System.Drawing.Point(82, 36);
      this.cmbStyles.Name = "cmbStyles";
      this.cmbStyles.Size = new System.Drawing.Size(273, 24);
      this.cmbStyles.TabIndex = 15;
      this.cmbStyles.SelectedIndexChanged += new System.EventHandler(this.cmbStyles_SelectedIndexChanged);
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.label3);
      this.groupBox1.Controls.Add(this.cmbStyles);
      this.groupBox1.Controls.Add(this.picStone2);
      this.groupBox1.Controls.Add(this.label4);
      this.groupBox1.Controls.Add(this.picStone1);
      this.groupBox1.Controls.Add(this.picBoard);
      this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.groupBox1.Location = new System.Drawing.Point(9, 98);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(532, 283);
      this.groupBox1.TabIndex = 16;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Theme";
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label3.Location = new System.Drawing.Point(7, 36);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(38, 16);
      this.label3.TabIndex = 16;
      this.label3.Text = "Style";
      // 
      // cmbEngine
      // 
      this.cmbEngine.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.cmbEngine.FormattingEnabled = true;
      this.cmbEngine.Location = new System.Drawing.Point(121, 21);
      this.cmbEngine.Name = "cmbEngine";
      this.cmbEngine.Size = new System.Drawing.Size(382, 24);
      this.cmbEngine.TabIndex = 17;
      // 
      // Protocol
      // 
      this.Protocol.Controls.Add(this.cmbEngine);
      this.Protocol.Controls.Add(this.selProt2);
      this.Protocol.Controls.Add(this.selProt1);
      this.Protocol.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.Protocol.Location = new System.Drawing.Point(9, 13);
      this.Protocol.Name = "Protocol";
      this.Protocol.Size = new System.Drawing.Size(531, 85);
      this.Protocol.TabIndex = 18;
      this.Protocol.TabStop = false;
      this.Protocol.Text = "Protocol";
      // 
      // ChessSetupForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(554, 428);
      this.Controls.Add(this.Protocol);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnSave);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Name = "ChessSetupForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Setup chess plugin";
      this.Load += new System.EventHandler(this.ChessSetupForm_Load);
      ((System.ComponentModel.ISupportInitialize)(this.picBoard)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picStone1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picStone2)).EndInit();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.Protocol.ResumeLayout(false);
      this.Protocol.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// Runs after the constructor, so the saved style and engine are already known here. Each list
    /// keeps its placeholder at index 0 unless an item equals the saved name exactly. The default
    /// Standard is only matched when a folder with that name exists.
    /// </summary>
    private void ChessSetupForm_Load(object sender, System.EventArgs e)
    {
      GetStyles();
      GetEngines();
                    
      int i = 0;
      foreach (string s in cmbStyles.Items)
      {
        if (style == s) cmbStyles.SelectedIndex = i;
        i++;
      }

      i = 0;
      foreach (string s in cmbEngine.Items)
      {
        if (engine == s) cmbEngine.SelectedIndex = i;
        i++;
      }
    }

    #region Buttons

        private void btnCancel_Click(object sender, System.EventArgs e)
    {
      this.Close();
    }

    private void btnSave_Click(object sender, System.EventArgs e)
    {
      SaveSettings();
    }

    #endregion

    #region Load + save settings

    /// <summary>
    /// A protocol value of V1 or empty checks Version 1, and V2 checks Version 2. Any other value
    /// leaves the designer default, Version 2, checked.
    /// </summary>
    private void LoadSettings()
    {
      using (Settings xmlreader = new Settings(Config.GetFile(Config.Dir.Config, "MediaPortal.xml")))
      {
        skin = xmlreader.GetValue("skin", "name");
        engine = xmlreader.GetValueAsString("Chess", "Engine", "ufim weak");
        style = xmlreader.GetValueAsString("Chess", "Theme", "Standard");

        if (xmlreader.GetValue("Chess", "Protocol") == "V1") selProt1.Checked = true;
        if (xmlreader.GetValue("Chess", "Protocol") == "V2") selProt2.Checked = true;
        if (xmlreader.GetValue("Chess", "Protocol") == "")   selProt1.Checked = true;
      }
    }

    /// <summary>
    /// Index 0 is the placeholder and -1 means nothing is selected; both write the defaults ufim
    /// weak and Standard instead of the item text. The dialog closes itself after writing.
    /// </summary>
    private void SaveSettings()
    {
      using (Settings xmlwriter = new Settings(Config.GetFile(Config.Dir.Config, "MediaPortal.xml")))
      {
        if (cmbEngine.SelectedIndex <= 0) xmlwriter.SetValue("Chess", "Engine", "ufim weak");
        else
        {
          xmlwriter.SetValue("Chess", "Engine", Convert.ToString(cmbEngine.SelectedItem));
        }

        if (cmbStyles.SelectedIndex <= 0) xmlwriter.SetValue("Chess", "Theme", "Standard");
        else
        {
          xmlwriter.SetValue("Chess", "Theme", Convert.ToString(cmbStyles.SelectedItem));
        }

        // Both radio buttons sit in the Protocol group, so at most one of these writes happens.
        if (selProt1.Checked) xmlwriter.SetValue("Chess", "Protocol", "V1");
        if (selProt2.Checked) xmlwriter.SetValue("Chess", "Protocol", "V2");

        this.Close();

      }
    }

        #endregion

        #region Themes

        /// <summary>
        /// Lists the subfolder names under the current skin's media\chess folder after a
        /// placeholder at index 0; a missing folder leaves only the placeholder. Setting the index
        /// to 0 after Clear raises SelectedIndexChanged, which runs SetPreview.
        /// </summary>
        private void GetStyles()
        {
          string dir = Config.GetFolder(Config.Dir.Skin);
          dir += "\\" + skin + "\\media\\chess\\";
          cmbStyles.Items.Clear();

          string[] s = Directory.Exists(dir) ? Directory.GetDirectories(dir) : new string[0];
          cmbStyles.Items.Add("no Style selected");

          foreach (string t in s)
          {
            string name = Path.GetFileName(t);
            cmbStyles.Items.Add(name);
          }
          cmbStyles.SelectedIndex = 0;
        }

    #endregion

        #region Engines

        /// <summary>
        /// Builds the list the same way as GetStyles, but from the config chess folder. That folder
        /// must exist, because GetDirectories is called without an existence check.
        /// </summary>
        private void GetEngines()
        {
          string dir = Config.GetFolder(Config.Dir.Config);
          dir += "\\chess\\";
          cmbEngine.Items.Clear();

          string[] s = Directory.GetDirectories(dir);
          cmbEngine.Items.Add("no Engine selected");

          foreach (string t in s)
          {
            string name = Path.GetFileName(t);
            cmbEngine.Items.Add(name);
          }
          cmbEngine.SelectedIndex = 0;
        }

        #endregion

        #region Preview

        private void cmbStyles_SelectedIndexChanged(object sender, System.EventArgs e)
        {
          SetPreview();
        }

        /// <summary>
        /// Shows the three previews only for a real style (index above 0) and points them at
        /// background.png, wh_q_nofoc.png and wh_k_nofoc.png in that style's folder. Any exception
        /// from setting ImageLocation is caught and ignored.
        /// </summary>
        private void SetPreview()
        {
          string src = Config.GetFolder(Config.Dir.Skin);
          src = src + "\\" + skin + "\\media\\chess\\";

          if (cmbStyles.SelectedIndex > 0)
          {
            picBoard.Visible = true;
            picStone1.Visible = true;
            picStone2.Visible = true;
          }
          else
          {
            picBoard.Visible = false;
            picStone1.Visible = false;
            picStone2.Visible = false;
          }
          src += (string)cmbStyles.SelectedItem;

          try
          {
            picBoard.ImageLocation = src + "\\background.png";
            picStone1.ImageLocation  = src + "\\wh_q_nofoc.png";
            picStone2.ImageLocation = src + "\\wh_k_nofoc.png";
          }
          catch {}
        }

        #endregion
  }
}
