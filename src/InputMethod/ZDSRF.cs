/*
 * Three WinForms dialogs that edit static fields on Comm and leave their results there rather than
 * returning them. InputMethodSettingsForm fills its controls from Comm in its Load handler. On
 * confirm it copies control states back, then writes and re-reads the config file through
 * ConfigData. MarkTextForm and TextInputForm each edit one shared string in Comm, stored only on
 * confirm. F1 in either form rewrites a help file under Comm.ProgramPath and starts a process on
 * it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using App.Resources;

namespace InputMethod
{
#region InputMethodSettingsForm
/// <summary>
/// Settings dialog. Fields flow Comm → controls in ShuRuFaSheZhi_Load and controls → Comm in
/// but_Modify_Click or on Enter; check boxes map to 1 or 0.
/// </summary>
public class InputMethodSettingsForm : Form
{
    private Label label1;
    private Label label2;
    private Button but_Modify;
    private ComboBox cbi_ChineseInput;
    private ComboBox cbi_EnglishInput;
    private CheckBox cb_NotUsed;
    private GroupBox grp_Input;
    private GroupBox grp_Else;
    private CheckBox cb_SYSTEM;
    private GroupBox grp_T3BuildInput;
    private Button but_Del;
    private Button but_Add;
    private TextBox tbx_DispCol;
    private ListBox lbx_DispCol;
    private CheckBox cb_PreviewBlockCommand;
    private CheckBox cb_TianZheng;
    private Label label3;
    private GroupBox grp_SXGC;
    private Button but_SC;
    private Button but_ADD;
    private ListBox lbx_BlockComment2CN;
    private TextBox tbx_BlockComment2CN;

    private System.ComponentModel.IContainer components = null;

    public InputMethodSettingsForm()
    {
        InitializeComponent();
        // The title is the version placed between two resource strings; ShuRuFaSheZhi_Load assigns
        // the same title again.
        this.Text = ResourceDecryptor.DecryptString(360) + Comm.Version + ResourceDecryptor.DecryptString(364);  
    }
    #region 控件事件响应

    private void but_Modify_Click(object sender, EventArgs e)
    {
// When TryDecryptSection(52) returns true, the handler returns before any field is copied, so
// nothing is written and the form stays open.
if (ResourceDecryptor.TryDecryptSection(52)) return;
        //把设置数据写入配置文件，并重新读取配置文件
        ///------------------//使用与否-------------
        if (cb_NotUsed.Checked)
        {
            // Flags are stored as integers, 1 for checked and 0 for unchecked, matching how
            // ShuRuFaSheZhi_Load turns them back into check box states.
            Comm.ShuRuFa_NotUsed = 1;
        }
        else
        {
            Comm.ShuRuFa_NotUsed = 0;
        }
        ///------------------//系统输入线-------------
        if (cb_SYSTEM.Checked)
        {
            Comm.ShuRuFa_SystemInputBox = 1;
        }
        else
        {
            Comm.ShuRuFa_SystemInputBox = 0;
        }
        ///------------------//天正建筑-------------
        if (cb_TianZheng.Checked)
        {
            Comm.ShuRuFa_TianZheng = 1;
            // These default commands are appended to ShuRuFa_DefaultCommand2CN once, the first time
            // the dialog is confirmed with this box checked.
            if (!Comm.ShuRuFa_DefaultCommand2CN.Contains(ResourceDecryptor.DecryptString(104)))
            {
                Comm.ShuRuFa_DefaultCommand2CN.Add(ResourceDecryptor.DecryptString(104));
                Comm.ShuRuFa_DefaultCommand2CN.Add(ResourceDecryptor.DecryptString(108));
                Comm.ShuRuFa_DefaultCommand2CN.Add(ResourceDecryptor.DecryptString(112));
                Comm.ShuRuFa_DefaultCommand2CN.Add(ResourceDecryptor.DecryptString(116));
                Comm.ShuRuFa_DefaultCommand2CN.Add(ResourceDecryptor.DecryptString(120));
                Comm.ShuRuFa_DefaultCommand2CN.Add(ResourceDecryptor.DecryptString(124));
                Comm.ShuRuFa_DefaultCommand2CN.Add(ResourceDecryptor.DecryptString(128));
                Comm.ShuRuFa_DefaultCommand2CN.Add(ResourceDecryptor.DecryptString(132));
                Comm.ShuRuFa_DefaultCommand2CN.Add(ResourceDecryptor.DecryptString(136));
            }


        }
        else
        {
            Comm.ShuRuFa_TianZheng = 0;
        }
        ///-----------------//中英文输入---------------
        Comm.ShuRuFa_ChineseIndex = cbi_ChineseInput.SelectedIndex;
        // Both values are combo positions, which match the order of InstalledInputLanguages used
        // in Load; an empty selection stores -1.
        Comm.ShuRuFa_EnglishIndex = cbi_EnglishInput.SelectedIndex;

        ///------------------//其他功能---------------
        Comm.ShuRuFa_AdditionalCommand2CN.Clear();
        // The list is cleared and rebuilt from the list box, so entries removed with but_Del are
        // dropped from the saved list too.
        for (int i = 0; i < lbx_DispCol.Items.Count; i++)
        {
            if (lbx_DispCol.Items[i].ToString().Length > 0)  //避免添加空命令出错
            {
                Comm.ShuRuFa_AdditionalCommand2CN.Add(lbx_DispCol.Items[i].ToString());
            }
        }
        if (cb_PreviewBlockCommand.Checked)
        {
            Comm.ShuRuFa_CommandShow = 1;
        }
        else
        {
            Comm.ShuRuFa_CommandShow = 0;
        }
        // This runs after every Comm field above is set. lbx_BlockComment2CN is never copied to
        // Comm, so its entries last only while the form is open.
        ConfigData.WriteConfigFile();
        ConfigData.ReadConfigFile();  //要把设置数据写入配置文件，并重新读取配置文件，否则主文件不能即时变为设置后状态

        Close();


    }
    private void ShuRuFaSheZhi_Load(object sender, EventArgs e)
    {
// On a true result the combo boxes stay empty and every control keeps its designer state.
if (ResourceDecryptor.TryDecryptSection(56)) return;
        this.Text = ResourceDecryptor.DecryptString(360) + Comm.Version + ResourceDecryptor.DecryptString(364);  //输入法表头显示版本号
        //加入ComboBox控件的选项
        InputLanguageCollection inputCol = InputLanguage.InstalledInputLanguages;
        // j counts the layouts, so each item's position equals its index in
        // InstalledInputLanguages. Each label is that number, a resource separator and the layout
        // name; for example, two layouts give items starting "0" and "1".
        int j = 0;
        foreach (InputLanguage i in inputCol)
        {
            cbi_ChineseInput.Items.Add(j.ToString() + ResourceDecryptor.DecryptString(368) +i.LayoutName);
            cbi_EnglishInput.Items.Add(j.ToString() + ResourceDecryptor.DecryptString(368) + i.LayoutName);
            j++;
        }
        //设置对话框选项状态为以前的选择状态
        // A saved index past the installed layouts selects nothing.
        cbi_ChineseInput.SelectedIndex = Comm.ShuRuFa_ChineseIndex < cbi_ChineseInput.Items.Count ? Comm.ShuRuFa_ChineseIndex : -1;
        cbi_EnglishInput.SelectedIndex = Comm.ShuRuFa_EnglishIndex < cbi_EnglishInput.Items.Count ? Comm.ShuRuFa_EnglishIndex : -1;
        if (Comm.ShuRuFa_NotUsed == 0)  //0为系统使用该功能，1为不使用该功能
        {
            cb_NotUsed.Checked = false;
        }
        else
        {
            cb_NotUsed.Checked = true;
        }
        if (Comm.ShuRuFa_SystemInputBox == 1) //0为在线输入框输入，1为对话框输入
        {
            cb_SYSTEM.Checked = true;
        }
        else
        {
            cb_SYSTEM.Checked = false;
        }
        if (Comm.ShuRuFa_TianZheng == 1)
        {
            cb_TianZheng.Checked = true;
        }
        else
        {
            cb_TianZheng.Checked = false;
            
        }
        // Same 1/0 mapping as the other flags: only a stored 1 checks the box.
        cb_PreviewBlockCommand.Checked = Comm.ShuRuFa_CommandShow == 1;
        lbx_DispCol.Items.Clear();
        foreach (string i in Comm.ShuRuFa_AdditionalCommand2CN)
        {
            if (i.Length > 0)  lbx_DispCol.Items.Add(i);  //避免添加空命令出错
        }
        lbx_BlockComment2CN.Items.Clear();  //为清空用户自定义命令做准备   

    }


    private void ShuRuFaSheZhi_Closed(object sender, EventArgs e)
    {
        Close();
    }

    private void ShuRuFaSheZhi_KeyDown(object sender, KeyEventArgs e)
    {
// Keys are handled only when TryDecryptSection(60) returns true. KeyPreview, set in
// InitializeComponent, lets the form see Esc and Enter before the focused control does.
if (!ResourceDecryptor.TryDecryptSection(60)) return;
        if (e.KeyCode == Keys.Escape)  //必须主窗体、子窗体都设置KeyPreview属性为true。使【Esc】【Enter】能在主子窗体之间转换
        {
            Close();
        }
        else if (e.KeyCode == Keys.Return)
        {
            // Enter copies only the NotUsed and SystemInputBox flags. The combo selections,
            // cb_TianZheng, cb_PreviewBlockCommand and the command list are left as they are in
            // Comm when the file is written.
            if (cb_NotUsed.Checked)
            {
                Comm.ShuRuFa_NotUsed = 1;
            }
            else
            {
                Comm.ShuRuFa_NotUsed = 0;
            }
            if (cb_SYSTEM.Checked)
            {
                Comm.ShuRuFa_SystemInputBox = 1;
            }
            else
            {
                Comm.ShuRuFa_SystemInputBox = 0;
            }
            ConfigData.WriteConfigFile();  //为便于快速操作，直接保存，不再读取
            Close();
        }


    }

    private void but_ADD_Click(object sender, EventArgs e)
    {
if (ResourceDecryptor.TryDecryptSection(68)) return;
        // The match ignores case because both sides go through ToUpper, and stored text is upper
        // case. For example, with "LINE" listed, typing "line" shows the message and adds nothing.
        bool Judgment = false;
        foreach (string item in lbx_BlockComment2CN.Items)
        {
            if (tbx_BlockComment2CN.Text.ToUpper() == item.ToUpper())
            {
                Judgment = true;
                MessageBox.Show(ResourceDecryptor.DecryptString(372) + item + ResourceDecryptor.DecryptString(376));
            }
        }
        if (!Judgment)
        {
            lbx_BlockComment2CN.Items.Add(tbx_BlockComment2CN.Text.ToUpper()); 
        }
        

    }
    private void but_SC_Click(object sender, EventArgs e)
    {

        // Removing an item also removes it from SelectedItems, and i-- brings i back to 0, so each
        // pass takes the first selected item until none remain. Three selected items take three
        // passes.
        for (int i = 0; i < lbx_BlockComment2CN.SelectedItems.Count; i++)
        {
            object s = lbx_BlockComment2CN.SelectedItems[i];
            lbx_BlockComment2CN.Items.Remove(s); //删除选中的Items
            i--;
        }


    }


    private void but_Add_Click(object sender, EventArgs e)
    {
if (!ResourceDecryptor.TryDecryptSection(64)) return;
        // Same case-insensitive duplicate check as but_ADD_Click. Empty text can be added once,
        // but but_Modify_Click skips empty entries when saving.
        bool Judgment = false;
        foreach (string item in lbx_DispCol.Items)
        {
            if (tbx_DispCol.Text.ToUpper() == item.ToUpper())
            {
                Judgment = true;
                MessageBox.Show(ResourceDecryptor.DecryptString(372) + item + ResourceDecryptor.DecryptString(376));
            }
        }
        if (!Judgment)
        {
            lbx_DispCol.Items.Add(tbx_DispCol.Text.ToUpper()); 
        }

    }

    private void tbx_DispCol_TextChanged(object sender, EventArgs e)
    {
        // SelectedItem matches by string equality, so lower-case text does not select the
        // upper-cased entries that but_Add_Click stores.
        lbx_DispCol.SelectedItem = tbx_DispCol.Text;
    }

    private void but_Del_Click(object sender, EventArgs e)
    {

        // Same removal pattern as but_SC_Click: each pass removes the first selected item until
        // none are selected.
        for (int i = 0; i < lbx_DispCol.SelectedItems.Count; i++)
        {
            object s = lbx_DispCol.SelectedItems[i];
            lbx_DispCol.Items.Remove(s); //删除选中的Items
            i--;
        }


    }

    #endregion


    #region InitializeComponent  Windows 窗体设计器生成的代码

    /// <summary>
    /// 清理所有正在使用的资源。
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// grp_Input holds all other controls, and each group's layout is suspended until every child
    /// is added. cb_NotUsed and grp_Else are created hidden, so their states change only through
    /// code. Load and KeyDown are wired here, and KeyPreview routes keys to the form first.
    /// </summary>
    private void InitializeComponent()
    {
if (!ResourceDecryptor.TryDecryptSection(72)) return;
        this.label1 = new System.Windows.Forms.Label();
        this.label2 = new System.Windows.Forms.Label();
        this.but_Modify = new System.Windows.Forms.Button();
        this.cbi_ChineseInput = new System.Windows.Forms.ComboBox();
        this.cbi_EnglishInput = new System.Windows.Forms.ComboBox();
        this.cb_NotUsed = new System.Windows.Forms.CheckBox();
        this.grp_Input = new System.Windows.Forms.GroupBox();
        this.label3 = new System.Windows.Forms.Label();
        this.grp_Else = new System.Windows.Forms.GroupBox();
        this.lbx_BlockComment2CN = new System.Windows.Forms.ListBox();
        this.tbx_BlockComment2CN = new System.Windows.Forms.TextBox();
        this.but_SC = new System.Windows.Forms.Button();
        this.but_ADD = new System.Windows.Forms.Button();
        this.grp_SXGC = new System.Windows.Forms.GroupBox();
        this.lbx_DispCol = new System.Windows.Forms.ListBox();
        this.tbx_DispCol = new System.Windows.Forms.TextBox();
        this.but_Del = new System.Windows.Forms.Button();
        this.but_Add = new System.Windows.Forms.Button();
        this.grp_T3BuildInput = new System.Windows.Forms.GroupBox();
        this.cb_TianZheng = new System.Windows.Forms.CheckBox();
        this.cb_PreviewBlockCommand = new System.Windows.Forms.CheckBox();
        this.cb_SYSTEM = new System.Windows.Forms.CheckBox();
        this.grp_Input.SuspendLayout();
        this.grp_Else.SuspendLayout();
        this.grp_SXGC.SuspendLayout();
        this.grp_T3BuildInput.SuspendLayout();
        this.SuspendLayout();
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Location = new System.Drawing.Point(6, 29);
        this.label1.Name = ResourceDecryptor.DecryptString(380);
        this.label1.Size = new System.Drawing.Size(113, 12);
        this.label1.TabIndex = 0;
        this.label1.Text = ResourceDecryptor.DecryptString(384);
        // 
        // label2
        // 
        this.label2.AutoSize = true;
        this.label2.Location = new System.Drawing.Point(6, 61);
        this.label2.Name = ResourceDecryptor.DecryptString(388);
        this.label2.Size = new System.Drawing.Size(113, 12);
        this.label2.TabIndex = 1;
        this.label2.Text = ResourceDecryptor.DecryptString(392);
        // 
        // but_Modify
        // 
        this.but_Modify.Font = new System.Drawing.Font(ResourceDecryptor.DecryptString(396), 12F);
        this.but_Modify.Location = new System.Drawing.Point(355, 20);
        this.but_Modify.Name = ResourceDecryptor.DecryptString(400);
        this.but_Modify.Size = new System.Drawing.Size(59, 32);
        this.but_Modify.TabIndex = 2;
        this.but_Modify.Text = ResourceDecryptor.DecryptString(404);
        this.but_Modify.UseVisualStyleBackColor = true;
        this.but_Modify.Click += new System.EventHandler(this.but_Modify_Click);
        // 
        // cbi_ChineseInput
        // 
        this.cbi_ChineseInput.FormattingEnabled = true;
        this.cbi_ChineseInput.Location = new System.Drawing.Point(124, 26);
        this.cbi_ChineseInput.Name = ResourceDecryptor.DecryptString(408);
        this.cbi_ChineseInput.Size = new System.Drawing.Size(191, 20);
        this.cbi_ChineseInput.TabIndex = 4;
        // 
        // cbi_EnglishInput
        // 
        this.cbi_EnglishInput.FormattingEnabled = true;
        this.cbi_EnglishInput.Location = new System.Drawing.Point(124, 58);
        this.cbi_EnglishInput.Name = ResourceDecryptor.DecryptString(412);
        this.cbi_EnglishInput.Size = new System.Drawing.Size(191, 20);
        this.cbi_EnglishInput.TabIndex = 5;
        // 
        // cb_NotUsed
        // 
        this.cb_NotUsed.AutoSize = true;
        this.cb_NotUsed.Location = new System.Drawing.Point(176, 277);
        this.cb_NotUsed.Name = ResourceDecryptor.DecryptString(416);
        this.cb_NotUsed.Size = new System.Drawing.Size(108, 16);
        this.cb_NotUsed.TabIndex = 6;
        this.cb_NotUsed.Text = ResourceDecryptor.DecryptString(420);
        this.cb_NotUsed.UseVisualStyleBackColor = true;
        this.cb_NotUsed.Visible = false;
        // 
        // grp_Input
        // 
        this.grp_Input.Controls.Add(this.label3);
        this.grp_Input.Controls.Add(this.grp_Else);
        this.grp_Input.Controls.Add(this.but_Modify);
        this.grp_Input.Controls.Add(this.cb_NotUsed);
        this.grp_Input.Controls.Add(this.grp_SXGC);
        this.grp_Input.Controls.Add(this.grp_T3BuildInput);
        this.grp_Input.Controls.Add(this.label1);
        this.grp_Input.Controls.Add(this.label2);
        this.grp_Input.Controls.Add(this.cbi_EnglishInput);
        this.grp_Input.Controls.Add(this.cbi_ChineseInput);
        this.grp_Input.Location = new System.Drawing.Point(12, 14);
        this.grp_Input.Name = ResourceDecryptor.DecryptString(424);
        this.grp_Input.Size = new System.Drawing.Size(508, 322);
        this.grp_Input.TabIndex = 7;
        this.grp_Input.TabStop = false;
        this.grp_Input.Text = ResourceDecryptor.DecryptString(428);
        // 
        // label3
        // 
        this.label3.AutoSize = true;
        this.label3.Font = new System.Drawing.Font(ResourceDecryptor.DecryptString(396), 13F);
        this.label3.ForeColor = System.Drawing.Color.Blue;
        this.label3.Location = new System.Drawing.Point(181, 228);
        this.label3.Name = ResourceDecryptor.DecryptString(432);
        this.label3.Size = new System.Drawing.Size(134, 18);
        this.label3.TabIndex = 10;
        this.label3.Text = ResourceDecryptor.DecryptString(436);
        // 
        // grp_Else
        // 
        this.grp_Else.Controls.Add(this.lbx_BlockComment2CN);
        this.grp_Else.Controls.Add(this.tbx_BlockComment2CN);
        this.grp_Else.Controls.Add(this.but_SC);
        this.grp_Else.Controls.Add(this.but_ADD);
        this.grp_Else.Location = new System.Drawing.Point(355, 90);
        this.grp_Else.Name = ResourceDecryptor.DecryptString(440);
        this.grp_Else.Size = new System.Drawing.Size(133, 221);
        this.grp_Else.TabIndex = 10;
        this.grp_Else.TabStop = false;
        this.grp_Else.Text = ResourceDecryptor.DecryptString(444);
        this.grp_Else.Visible = false;
        // 
        // grp_SXGC
        // 
        this.grp_SXGC.Controls.Add(this.lbx_DispCol);
        this.grp_SXGC.Controls.Add(this.tbx_DispCol);
        this.grp_SXGC.Controls.Add(this.but_Del);
        this.grp_SXGC.Controls.Add(this.but_Add);
        this.grp_SXGC.Location = new System.Drawing.Point(8, 90);
        this.grp_SXGC.Name = ResourceDecryptor.DecryptString(472);
        this.grp_SXGC.Size = new System.Drawing.Size(150, 221);
        this.grp_SXGC.TabIndex = 9;
        this.grp_SXGC.TabStop = false;
        this.grp_SXGC.Text = ResourceDecryptor.DecryptString(476);
        // 
        // lbx_BlockComment2CN
        // 
        this.lbx_BlockComment2CN.FormattingEnabled = true;
        this.lbx_BlockComment2CN.ItemHeight = 12;
        this.lbx_BlockComment2CN.Location = new System.Drawing.Point(6, 79);
        this.lbx_BlockComment2CN.Name = ResourceDecryptor.DecryptString(448);
        this.lbx_BlockComment2CN.Size = new System.Drawing.Size(108, 124);
        this.lbx_BlockComment2CN.TabIndex = 15;
        // 
        // tbx_BlockComment2CN
        // 
        this.tbx_BlockComment2CN.Location = new System.Drawing.Point(6, 49);
        this.tbx_BlockComment2CN.Name = ResourceDecryptor.DecryptString(452);
        this.tbx_BlockComment2CN.Size = new System.Drawing.Size(108, 21);
        this.tbx_BlockComment2CN.TabIndex = 14;
        // 
        // but_SC
        // 
        this.but_SC.Location = new System.Drawing.Point(59, 20);
        this.but_SC.Name = ResourceDecryptor.DecryptString(456);
        this.but_SC.Size = new System.Drawing.Size(47, 23);
        this.but_SC.TabIndex = 13;
        this.but_SC.Text = ResourceDecryptor.DecryptString(460);
        this.but_SC.UseVisualStyleBackColor = true;
        this.but_SC.Click += new System.EventHandler(this.but_SC_Click);
        // 
        // but_ADD
        // 
        this.but_ADD.Location = new System.Drawing.Point(6, 20);
        this.but_ADD.Name = ResourceDecryptor.DecryptString(464);
        this.but_ADD.Size = new System.Drawing.Size(47, 23);
        this.but_ADD.TabIndex = 11;
        this.but_ADD.Text = ResourceDecryptor.DecryptString(468);
        this.but_ADD.UseVisualStyleBackColor = true;
        this.but_ADD.Click += new System.EventHandler(this.but_ADD_Click);
        // 
        // lbx_DispCol
        // 
        this.lbx_DispCol.FormattingEnabled = true;
        this.lbx_DispCol.ItemHeight = 12;
        this.lbx_DispCol.Location = new System.Drawing.Point(12, 79);
        this.lbx_DispCol.Name = ResourceDecryptor.DecryptString(480);
        this.lbx_DispCol.Size = new System.Drawing.Size(108, 124);
        this.lbx_DispCol.TabIndex = 14;
        // 
        // tbx_DispCol
        // 
        this.tbx_DispCol.Location = new System.Drawing.Point(12, 50);
        this.tbx_DispCol.Name = ResourceDecryptor.DecryptString(484);
        this.tbx_DispCol.Size = new System.Drawing.Size(108, 21);
        this.tbx_DispCol.TabIndex = 13;
        // 
        // but_Del
        // 
        this.but_Del.Location = new System.Drawing.Point(65, 20);
        this.but_Del.Name = ResourceDecryptor.DecryptString(488);
        this.but_Del.Size = new System.Drawing.Size(47, 23);
        this.but_Del.TabIndex = 12;
        this.but_Del.Text = ResourceDecryptor.DecryptString(460);
        this.but_Del.UseVisualStyleBackColor = true;
        this.but_Del.Click += new System.EventHandler(this.but_Del_Click);
        // 
        // but_Add
        // 
        this.but_Add.Location = new System.Drawing.Point(12, 20);
        this.but_Add.Name = ResourceDecryptor.DecryptString(492);
        this.but_Add.Size = new System.Drawing.Size(47, 23);
        this.but_Add.TabIndex = 10;
        this.but_Add.Text = ResourceDecryptor.DecryptString(468);
        this.but_Add.UseVisualStyleBackColor = true;
        this.but_Add.Click += new System.EventHandler(this.but_Add_Click);
        // 
        // grp_T3BuildInput
        // 
        this.grp_T3BuildInput.Controls.Add(this.cb_TianZheng);
        this.grp_T3BuildInput.Controls.Add(this.cb_PreviewBlockCommand);
        this.grp_T3BuildInput.Controls.Add(this.cb_SYSTEM);
        this.grp_T3BuildInput.Location = new System.Drawing.Point(176, 90);
        this.grp_T3BuildInput.Name = ResourceDecryptor.DecryptString(496);
        this.grp_T3BuildInput.Size = new System.Drawing.Size(173, 91);
        this.grp_T3BuildInput.TabIndex = 9;
        this.grp_T3BuildInput.TabStop = false;
        this.grp_T3BuildInput.Text = ResourceDecryptor.DecryptString(500);
        // 
        // cb_TianZheng
        // 
        this.cb_TianZheng.AutoSize = true;
        this.cb_TianZheng.ForeColor = System.Drawing.Color.Red;
        this.cb_TianZheng.Location = new System.Drawing.Point(6, 64);
        this.cb_TianZheng.Name = ResourceDecryptor.DecryptString(504);
        this.cb_TianZheng.Size = new System.Drawing.Size(156, 16);
        this.cb_TianZheng.TabIndex = 11;
        this.cb_TianZheng.Text = ResourceDecryptor.DecryptString(508);
        this.cb_TianZheng.UseVisualStyleBackColor = true;
        // 
        // cb_PreviewBlockCommand
        // 
        this.cb_PreviewBlockCommand.AutoSize = true;
        this.cb_PreviewBlockCommand.Location = new System.Drawing.Point(6, 20);
        this.cb_PreviewBlockCommand.Name = ResourceDecryptor.DecryptString(512);
        this.cb_PreviewBlockCommand.Size = new System.Drawing.Size(144, 16);
        this.cb_PreviewBlockCommand.TabIndex = 10;
        this.cb_PreviewBlockCommand.Text = ResourceDecryptor.DecryptString(516);
        this.cb_PreviewBlockCommand.UseVisualStyleBackColor = true;
        // 
        // cb_SYSTEM
        // 
        this.cb_SYSTEM.AutoSize = true;
        this.cb_SYSTEM.Location = new System.Drawing.Point(6, 42);
        this.cb_SYSTEM.Name = ResourceDecryptor.DecryptString(520);
        this.cb_SYSTEM.Size = new System.Drawing.Size(108, 16);
        this.cb_SYSTEM.TabIndex = 10;
        this.cb_SYSTEM.Text = ResourceDecryptor.DecryptString(524);
        this.cb_SYSTEM.UseVisualStyleBackColor = true;
        // 
        // InputMethodSettingsForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(536, 344);
        this.Controls.Add(this.grp_Input);
        this.KeyPreview = true;
        this.Name = ResourceDecryptor.DecryptString(528);
        this.Text = ResourceDecryptor.DecryptString(532);
        this.Load += new System.EventHandler(this.ShuRuFaSheZhi_Load);
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ShuRuFaSheZhi_KeyDown);
        this.grp_Input.ResumeLayout(false);
        this.grp_Input.PerformLayout();
        this.grp_Else.ResumeLayout(false);
        this.grp_Else.PerformLayout();
        this.grp_SXGC.ResumeLayout(false);
        this.grp_SXGC.PerformLayout();
        this.grp_T3BuildInput.ResumeLayout(false);
        this.grp_T3BuildInput.PerformLayout();
        this.ResumeLayout(false);

    }

    #endregion
}
#endregion


#region MarkTextForm
/// <summary>
/// Borderless one-line editor for Comm.wzkBiaoZhu_InPutText. Confirm stores the text, Esc keeps the
/// old value, and double-click stores an empty string.
/// </summary>
public class MarkTextForm : Form
{
    private TextBox textBox1;
    private Button but_Modify;
    private System.ComponentModel.IContainer components = null;

    public MarkTextForm()
    {
        InitializeComponent();
        // The editor starts with the current shared text, fully selected, so typing replaces it.
        textBox1.Text = Comm.wzkBiaoZhu_InPutText;
        textBox1.Focus();
        textBox1.SelectAll();
    }
    private void but_Modify_Click(object sender, EventArgs e)
    {
        Comm.wzkBiaoZhu_InPutText = textBox1.Text;
        this.Close();


    }

    /// <summary>
    /// Keys are handled only when TryDecryptSection(76) returns true. Esc closes without touching
    /// Comm.wzkBiaoZhu_InPutText, so it keeps its previous value.
    /// </summary>
    private void MarkTextForm_KeyDown(object sender, KeyEventArgs e)
    {
if (!ResourceDecryptor.TryDecryptSection(76)) return;
        if (e.KeyCode == Keys.Escape)  //必须主窗体、子窗体都设置KeyPreview属性为true。使【Esc】【Enter】能在主子窗体之间转换
        {
            this.Close();
        }
        else if (e.KeyCode == Keys.Return)
        {
            Comm.wzkBiaoZhu_InPutText = textBox1.Text;
            this.Close();


        }
        else if (e.KeyCode == Keys.F1)  //帮助
        {
            // The existence check picks the FileMode, because Truncate needs an existing file and
            // Create makes a new one. Both branches write the same five lines before launching.
            if (System.IO.File.Exists(Comm.ProgramPath + ResourceDecryptor.DecryptString(536)) == false)
            {
                System.IO.FileStream fs = new System.IO.FileStream(Comm.ProgramPath + ResourceDecryptor.DecryptString(536), System.IO.FileMode.Create, System.IO.FileAccess.Write);
                StreamWriter sw = new StreamWriter(fs);

                sw.WriteLine(ResourceDecryptor.DecryptString(540));
                sw.WriteLine(ResourceDecryptor.DecryptString(544));
                sw.WriteLine(ResourceDecryptor.DecryptString(548));
                sw.WriteLine(ResourceDecryptor.DecryptString(552));
                sw.WriteLine(ResourceDecryptor.DecryptString(556));
                sw.Close();
                fs.Close();
                // The help file path is passed as the argument to a program named by a resource
                // string; the handler does not wait for that process.
                Process p = Process.Start(ResourceDecryptor.DecryptString(560), Comm.ProgramPath + ResourceDecryptor.DecryptString(536));
            }
            else
            {
                System.IO.FileStream fs = new System.IO.FileStream(Comm.ProgramPath + ResourceDecryptor.DecryptString(536), System.IO.FileMode.Truncate, System.IO.FileAccess.Write);
                StreamWriter sw = new StreamWriter(fs);

                sw.WriteLine(ResourceDecryptor.DecryptString(540));
                sw.WriteLine(ResourceDecryptor.DecryptString(544));
                sw.WriteLine(ResourceDecryptor.DecryptString(548));
                sw.WriteLine(ResourceDecryptor.DecryptString(552));
                sw.WriteLine(ResourceDecryptor.DecryptString(556));
                sw.Close();
                fs.Close();
                Process p = Process.Start(ResourceDecryptor.DecryptString(560), Comm.ProgramPath + ResourceDecryptor.DecryptString(536));
            }
        }
    }
    /// <summary>
    /// Public so code holding the form can mark the input with a red background.
    /// </summary>
    public void SetTextRedColor()
    {
        textBox1.BackColor = Color.Red;
    }
    private void textBox1_DoubleClick(object sender, EventArgs e)
    {
        // Double-click stores an empty string, not the box text, then closes.
        Comm.wzkBiaoZhu_InPutText = "";
        this.Close();


    }


    #region InitializeComponent

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }


    /// <summary>
    /// On a true result from TryDecryptSection(80), no controls are created. The form has no border
    /// or control box, so Esc, Enter, the button and double-click are the ways to close it.
    /// </summary>
    private void InitializeComponent()
    {
if (ResourceDecryptor.TryDecryptSection(80)) return;
        this.textBox1 = new System.Windows.Forms.TextBox();
        this.but_Modify = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // textBox1
        // 
        this.textBox1.Font = new System.Drawing.Font(ResourceDecryptor.DecryptString(396), 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
        this.textBox1.Location = new System.Drawing.Point(7, 8);
        this.textBox1.Name = ResourceDecryptor.DecryptString(564);
        this.textBox1.Size = new System.Drawing.Size(268, 29);
        this.textBox1.TabIndex = 0;
        this.textBox1.DoubleClick += new EventHandler(textBox1_DoubleClick);
        // 
        // but_Modify
        // 
        this.but_Modify.Font = new System.Drawing.Font(ResourceDecryptor.DecryptString(396), 9F);
        this.but_Modify.Location = new System.Drawing.Point(281, 8);
        this.but_Modify.Name = ResourceDecryptor.DecryptString(400);
        this.but_Modify.Size = new System.Drawing.Size(37, 28);
        this.but_Modify.TabIndex = 1;
        this.but_Modify.Text = ResourceDecryptor.DecryptString(404);
        this.but_Modify.UseVisualStyleBackColor = true;
        this.but_Modify.Click += new System.EventHandler(this.but_Modify_Click);
        // 
        // MarkTextForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.AutoSize = true;
        this.ClientSize = new System.Drawing.Size(330, 44);
        this.ControlBox = false;
        this.Controls.Add(this.but_Modify);
        this.Controls.Add(this.textBox1);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        this.KeyPreview = true;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = ResourceDecryptor.DecryptString(568);
        this.Text = ResourceDecryptor.DecryptString(572);
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MarkTextForm_KeyDown);
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion
}
#endregion

#region TextInputForm 功能强大的编辑器
/// <summary>
/// Multi-line editor for Comm.wzkWenZi_InPutText. Every confirm path also sets Comm.wzkWenZi_State
/// to true.
/// </summary>
public class TextInputForm : Form
{
    private TextBox textBox1;
    private Button but_Modify;
    private System.ComponentModel.IContainer components = null;

    public TextInputForm()
    {
        InitializeComponent();
        // The editor starts with the shared text, fully selected.
        textBox1.Text = Comm.wzkWenZi_InPutText;
        textBox1.SelectAll();
    }
    private void but_Modify_Click(object sender, EventArgs e)
    {
        Comm.wzkWenZi_InPutText = textBox1.Text;
        // Esc leaves wzkWenZi_State as it was; only the confirm paths set it to true.
        Comm.wzkWenZi_State = true;
        this.Close(); 

    }

    private void TextInputForm_KeyDown(object sender, KeyEventArgs e)
    {
if (!ResourceDecryptor.TryDecryptSection(84)) return;
        // Keys are handled only when TryDecryptSection(84) returns true.
        if (e.KeyCode == Keys.Escape)  //必须主窗体、子窗体都设置KeyPreview属性为true。使【Esc】【Enter】能在主子窗体之间转换
        {
            this.Close();
        }
        else if (e.KeyCode == Keys.Return)
        {
            Comm.wzkWenZi_InPutText = textBox1.Text;
            Comm.wzkWenZi_State = true;
            this.Close();


        }
        else if (e.KeyCode == Keys.F1)  //帮助
        {
            // This writes the same file name that MarkTextForm uses, so whichever form pressed F1
            // last decides its content. Here it gets two lines.
            if (System.IO.File.Exists(Comm.ProgramPath + ResourceDecryptor.DecryptString(536)) == false)
            {
                System.IO.FileStream fs = new System.IO.FileStream(Comm.ProgramPath + ResourceDecryptor.DecryptString(536), System.IO.FileMode.Create, System.IO.FileAccess.Write);
                StreamWriter sw = new StreamWriter(fs);

                sw.WriteLine(ResourceDecryptor.DecryptString(576));
                sw.WriteLine(ResourceDecryptor.DecryptString(580));
                sw.Close();
                fs.Close();
                Process p = Process.Start(ResourceDecryptor.DecryptString(560), Comm.ProgramPath + ResourceDecryptor.DecryptString(536));
            }
            else
            {
                System.IO.FileStream fs = new System.IO.FileStream(Comm.ProgramPath + ResourceDecryptor.DecryptString(536), System.IO.FileMode.Truncate, System.IO.FileAccess.Write);
                StreamWriter sw = new StreamWriter(fs);

                sw.WriteLine(ResourceDecryptor.DecryptString(576));
                sw.WriteLine(ResourceDecryptor.DecryptString(580));
                sw.Close();
                fs.Close();
                Process p = Process.Start(ResourceDecryptor.DecryptString(560), Comm.ProgramPath + ResourceDecryptor.DecryptString(536));
            }
        }
    }
    private void but_Close_Click(object sender, EventArgs e)
    {
        this.Close();
    }
    /// <summary>
    /// Unlike MarkTextForm, a double-click here confirms and keeps the typed text.
    /// </summary>
    private void textBox1_DoubleClick(object sender, MouseEventArgs e)
    {
        Comm.wzkWenZi_InPutText = textBox1.Text;
        Comm.wzkWenZi_State = true;
        this.Close();


    }
    /// <summary>
    /// Writes and opens the same two help lines as the F1 branch above, after its own
    /// TryDecryptSection(88) check.
    /// </summary>
    private void but_Help_Click(object sender, EventArgs e)  //帮助
    {
        if (!ResourceDecryptor.TryDecryptSection(88)) return;
        if (System.IO.File.Exists(Comm.ProgramPath + ResourceDecryptor.DecryptString(536)) == false)
        {
            System.IO.FileStream fs = new System.IO.FileStream(Comm.ProgramPath + ResourceDecryptor.DecryptString(536), System.IO.FileMode.Create, System.IO.FileAccess.Write);
            StreamWriter sw = new StreamWriter(fs);

            sw.WriteLine(ResourceDecryptor.DecryptString(576));
            sw.WriteLine(ResourceDecryptor.DecryptString(580));
            sw.Close();
            fs.Close();
            Process.Start(ResourceDecryptor.DecryptString(560), Comm.ProgramPath + ResourceDecryptor.DecryptString(536));
        }
        else
        {
            System.IO.FileStream fs = new System.IO.FileStream(Comm.ProgramPath + ResourceDecryptor.DecryptString(536), System.IO.FileMode.Truncate, System.IO.FileAccess.Write);
            StreamWriter sw = new StreamWriter(fs);

            sw.WriteLine(ResourceDecryptor.DecryptString(576));
            sw.WriteLine(ResourceDecryptor.DecryptString(580));
            sw.Close();
            fs.Close();
            Process.Start(ResourceDecryptor.DecryptString(560), Comm.ProgramPath + ResourceDecryptor.DecryptString(536));
        }
    }


    #region InitializeComponent

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }


    /// <summary>
    /// On a true result from TryDecryptSection(92), no controls are created. The text box is
    /// multi-line with a vertical scroll bar, and the tall button beside it confirms.
    /// </summary>
    private void InitializeComponent()
    {
if (ResourceDecryptor.TryDecryptSection(92)) return;
        this.textBox1 = new System.Windows.Forms.TextBox();
        this.but_Modify = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // textBox1
        // 
        this.textBox1.Font = new System.Drawing.Font(ResourceDecryptor.DecryptString(396), 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
        this.textBox1.Location = new System.Drawing.Point(6, 3);
        this.textBox1.Multiline = true;
        this.textBox1.Name = ResourceDecryptor.DecryptString(564);
        this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
        this.textBox1.Size = new System.Drawing.Size(377, 151);
        this.textBox1.TabIndex = 0;
        this.textBox1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.textBox1_DoubleClick);
        // 
        // but_Modify
        // 
        this.but_Modify.Font = new System.Drawing.Font(ResourceDecryptor.DecryptString(396), 16F);
        this.but_Modify.Location = new System.Drawing.Point(389, 7);
        this.but_Modify.Name = ResourceDecryptor.DecryptString(400);
        this.but_Modify.Size = new System.Drawing.Size(40, 147);
        this.but_Modify.TabIndex = 1;
        this.but_Modify.Text = ResourceDecryptor.DecryptString(404);
        this.but_Modify.UseVisualStyleBackColor = true;
        this.but_Modify.Click += new System.EventHandler(this.but_Modify_Click);
        // 
        // TextInputForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(440, 167);
        this.ControlBox = false;
        this.Controls.Add(this.but_Modify);
        this.Controls.Add(this.textBox1);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
        this.KeyPreview = true;
        this.Name = ResourceDecryptor.DecryptString(584);
        this.Text = ResourceDecryptor.DecryptString(588);
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextInputForm_KeyDown);
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion
}
#endregion
}
