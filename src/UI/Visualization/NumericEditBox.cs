/*
 * Restricts a Windows Forms text box to decimal numbers with an optional positive exponent written
 * as "E+". Each key press goes through IsFilted, which rejects letters other than E and X, a
 * second point and a second E, and OnKeyPress turns an accepted e, x or X into 'E'. OnTextChanged
 * then inserts "+" after that E. Paste messages are caught in WndProc before the base control sees
 * them, and HandlePasteAction rebuilds the text from the filtered clipboard string and the current
 * text. On leaving the box, CheckExpFunction turns the text into a double and the box shows that
 * value; it also stores the mantissa and exponent in LeftVal and RightVal, which the paste code
 * reads and then restores.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Globalization;


namespace ELDENIA.Arena.UI.Visualization
{
    public class NumericEditBox : System.Windows.Forms.TextBox 
    {
        #region Analyse Member


        /// <summary>
        /// Win32 paste message value; WndProc compares every incoming message with it.
        /// </summary>
        private int WM_PASTE = 0x0302;  //窗体发送给文本框的粘贴消息  
        private int WM_DRAWCLIPBOARD = 0x0302;
        /// <summary>
        /// Mantissa from the last CheckExpFunction call, or the whole value when the text had no
        /// exponent.
        /// </summary>
        private double leftVal;
        /// <summary>
        /// Exponent after "E+" from the last CheckExpFunction call that found one; calls on text
        /// without an exponent leave it unchanged.
        /// </summary>
        private int rightVal;
        /// <summary>
        /// Last key character accepted by OnKeyPress, after e, x and X are mapped to 'E'.
        /// OnTextChanged reads it to decide whether to insert "+".
        /// </summary>
        private char lastChar;
        /// <summary>
        /// Returns the caret position in client pixels of the window that owns the caret;
        /// HandlePasteAction turns it into a character index.
        /// </summary>
        [DllImport("user32", EntryPoint = "GetCaretPos")]
        private static extern bool GetCaretPos(out Point ppt);

        #endregion

        #region Construction Function

        public NumericEditBox()
        {
            InitializeComponent();
            lastChar = '0';
            bPasteAction = false;
            leftVal = 0.0;
            rightVal = 0;
        }

        /// <summary>
        /// Adding the control to the container makes the container dispose it together with its
        /// other components.
        /// </summary>
        public NumericEditBox(System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);
            InitializeComponent();
			
            //
            // Add any constructor code after InitializeComponent call
            //
            lastChar = '0';
            bPasteAction = false;
            leftVal = 0.0;
            rightVal = 0;
        }

        #endregion

        #region Private Property

        private double LeftVal
        {
            get
            {
                return leftVal;
            }
            set
            {
                leftVal = value;
            }
        }

        private int RightVal
        {
            get
            {
                return rightVal;
            }
            set
            {
                rightVal = value;
            }
        }

        #endregion

        #region Private Method

        /// <summary>
        /// 用来检查输入框中当前输入的值的合法性
        /// </summary>
        /// <param name="curText"></param>
        /// <returns></returns>
        protected double CheckExpFunction(string curText)
        {
            // Splits the text at the first "E+". A mantissa with a point is parsed as an
            // invariant-culture double, otherwise as an int, and the exponent is parsed as an int.
            // Text that does not parse, such as "12E+" with its empty exponent, throws
            // FormatException to the caller. Example "1.5E+3": leftString "1.5", rightString "3",
            // ResultVal 1.5 is multiplied by 10 three times to give 1500, with LeftVal 1.5 and
            // RightVal 3.
            int expNum = curText.IndexOf("E+");
            if (-1 != expNum)
            {
                //当输入框中包含了"E+"的字符时
                double ResultVal = 0.0;
                int intExp = 0;
                int doubleExp = 0;
                string leftString = curText.Substring(0, expNum);
                string rightString = curText.Substring(expNum + 2, curText.Length - expNum - 2);
                if (-1 != leftString.IndexOf('.'))
                {
                    ResultVal = Convert.ToDouble(leftString, CultureInfo.InvariantCulture);
                }
                else
                {
                    intExp = Convert.ToInt32(leftString);
                }
                if (-1 != rightString.IndexOf('.'))
                {
                    Convert.ToDouble(rightString);
                }
                else
                {
                    doubleExp = Convert.ToInt32(rightString);
                }

                // The double branch runs only for a nonzero parsed mantissa. "0.0E+2" falls to the
                // integer branch, where intExp is still 0, so the result is 0.
                if (ResultVal != 0)
                {
                    LeftVal = ResultVal;
                    RightVal = doubleExp;
                    // Scaling is repeated multiplication by 10, so an exponent of zero or below
                    // leaves the mantissa unchanged.
                    for (int i = 0; i < doubleExp; i++)
                    {
                        ResultVal = ResultVal * 10;
                    }
                    return ResultVal;
                }
                else
                {
                    // Integer mantissa, e.g. "12E+2": LeftVal 12, RightVal 2, result 1200.
                    LeftVal = Convert.ToDouble(intExp);
                    RightVal = doubleExp;
                    // Integer scaling runs in double arithmetic, so a value such as "3E+9" that
                    // cannot fit in an int is still scaled correctly.
                    double scaledExp = Convert.ToDouble(intExp);
                    for (int i = 0; i < doubleExp; i++)
                    {
                        scaledExp = scaledExp * 10;
                    }
                    return scaledExp;
                }
            }
            else if (curText != "")
            {
                //当输入框中不包含"E+"文本时
                LeftVal = Convert.ToDouble(curText, CultureInfo.InvariantCulture);
                // Without an exponent only LeftVal is set; RightVal keeps its value from an
                // earlier call.
                return LeftVal;
            }
            else
            {
                // Empty text yields 0 without any parsing.
                LeftVal = 0;
                return LeftVal;
            }
        }


        /// <summary>
        /// 用来检查当前输入字符是否做过滤
        /// </summary>
        /// <param name="curChar"></param>
        /// <returns></returns>
        protected bool IsFilted(char curChar, string curText)
        {
            // Returns true when the character must be rejected. OnKeyPress puts the result into
            // e.Handled, and HandlePasteAction uses it per pasted character. For a point the
            // method also moves SelectionStart.
            bool isFilted = false;
            bool isDouble = false;
            bool isEorX = false;
            if (curChar == 'e' || curChar == 'E' || curChar == 'x' || curChar == 'X')
            {
                isEorX = true;
            }
            else if (curChar >= '0' && curChar <= '9')
            {
                isFilted = false;
            }
            else if ((curChar >= 'a' && curChar <= 'z') || (curChar >= 'A' && curChar <= 'Z'))
            {
                // Any other letter sets both flags. Because isFilted is already true, the E check
                // below does not run and the letter stays rejected.
                isEorX = true;
                isFilted = true;
            }
            else if (curChar == (char)Keys.Back)
            {
                // Backspace always passes so the user can delete.
                isFilted = false;
            }
            else if (curChar == '.')
            {
                isDouble = true;
                isFilted = false;
            }
            else
            {
                // Ctrl+A, Ctrl+C, Ctrl+V and Ctrl+X pass so the editing shortcuts keep working.
                isFilted = !(curChar == (char)1 || curChar == (char)3 || curChar == (char)22 || curChar == (char)24);
            }
            // E or X is accepted only while the text holds no 'E'. The test is for uppercase only
            // and relies on typed letters being stored as 'E'.
            if (isEorX && !isFilted)
            {
                isFilted = (curText.IndexOf('E') != -1);
            }
            // A second point is rejected and the caret jumps to the existing one. An accepted
            // point has the caret placed before the E, or at the end, so the point lands in the
            // mantissa.
            if (isDouble && !isFilted)
            {
                if (curText.IndexOf('.') != -1)
                {
                    isFilted = true;
                    this.SelectionStart = curText.IndexOf('.');
                }
                else
                {
                    // Example: text "12E+3" gives PointPos 2, so the typed point yields "12.E+3".
                    int PointPos = curText.IndexOf('E') == -1 ? curText.Length : curText.IndexOf('E');
                    this.SelectionStart = PointPos;
                }
            }
            return isFilted;
        }

        #endregion

        #region TextBox Event Handle

        /// <summary>
        /// 关键事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Handled set to true stops the base text box from inserting the character.
            e.Handled = IsFilted(e.KeyChar, this.Text);
            if (!e.Handled)
            {
                // Uppercase 'E' needs no mapping; x and X also become the exponent letter E.
                if (e.KeyChar == 'e' || e.KeyChar == 'X' || e.KeyChar == 'x')
                {
                    e.KeyChar = 'E';
                }
                // Digits, points and Backspace overwrite lastChar too, so the automatic "+"
                // follows only the E typed just before.
                this.lastChar = e.KeyChar;
            }
            base.OnKeyPress(e);
        }

        /// <summary>
        /// 文本改变事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnTextChanged(EventArgs e)
        {
            string curText = this.Text;
            // KeyPress fires before the text changes, so the new E is already in Text here.
            // Example: "12" plus a typed e becomes "12E", and this step makes it "12E+".
            if ((lastChar == 'E') && (-1 == curText.IndexOf('+')))
            {
                curText = curText.Insert(curText.IndexOf('E') + 1, "+");
                // Setting Text raises OnTextChanged again. That nested call finds the '+' and
                // inserts nothing more.
                this.Text = curText;
                // Puts the caret after the inserted "+" so typing continues in the exponent.
                this.SelectionStart = curText.Length;
            }
            base.OnTextChanged(e);
        }

        /// <summary>
        /// 失去焦点事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLeave(EventArgs e)
        {
            string curText = this.Text;
            // On leaving, the text is replaced with the computed value in the invariant double
            // format. Text that cannot be parsed, such as "12E+" or ".", is left as it is.
            try
            {
                double curNumber = CheckExpFunction(curText);

                // Example: "1.5E+3" is shown as "1500" once focus leaves.
                this.Text = Convert.ToString(curNumber, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
            }
            base.OnLeave(e);
        }


        #endregion

        #region 屏蔽winodw系统中的消息

        private bool bPasteAction= false;

        /// <summary>
        /// 屏蔽windows系统发送过来的window消息（主要包括WM_PASTE、WM_DRAWCLIPBOARD）
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // Paste messages return here without reaching base.WndProc, so the text box's own
            // paste never runs. When the clipboard holds no text, nothing changes.
            if (m.Msg == WM_PASTE)
            {
                bPasteAction = true;
                IDataObject iData = Clipboard.GetDataObject();
                if (iData.GetDataPresent(DataFormats.Text) || iData.GetDataPresent(DataFormats.OemText))
                {
                    string str = (String)iData.GetData(DataFormats.Text);
                    HandlePasteAction(str);
                }
                return;
            }
            base.WndProc(ref m);
        }
        /// <summary>
        /// 过滤字符串参考处理粘贴上来的数据问题
        /// </summary>
        /// <param name="inputText"></param>
        private void HandlePasteAction(string inputText)
        {
            string curText = this.Text;
            Point caretPos;
            // Converts the caret's pixel position to a character index. A negative index abandons
            // the paste with the text unchanged.
            GetCaretPos(out caretPos);
            int caretIndex = this.GetCharIndexFromPosition(caretPos);
            if (caretIndex < 0)
                return;

            string FiltedText = "";
            // Each pasted character is uppercased only for the filter test. The original character
            // is appended, and the whole result is uppercased after the loop. Characters that
            // IsFilted rejects are dropped.
            for (int i = 0; i < inputText.Length; i++)
            {
                char cur = inputText[i];
                if (char.IsLower(inputText[i]))
                {
                    cur = Char.ToUpper(inputText[i]);
                }
                // The filter test uses the text before the paste plus the characters accepted so
                // far. A point therefore passes only if neither has one, and each filtered point
                // also moves SelectionStart.
                if (!IsFilted(cur, curText + FiltedText.ToUpper()))
                {
                    FiltedText += inputText[i];
                    // A pasted E gets a "+" after it when the current text has none. Example:
                    // pasting "2e5" into an empty box builds "2e+5", which becomes "2E+5".
                    if ((cur == 'E') && (-1 == curText.IndexOf('+')))
                    {
                        FiltedText += "+";
                    }
                }
            }
            inputText = FiltedText;
            inputText = inputText.ToUpper();
            // With no selection, a pasted value that contains a point is spliced as below.
            // Without a point, it is inserted at the caret.
            if (this.SelectedText == "")
            {
                if (-1 != inputText.IndexOf('.'))
                {
                    // When the current text has no point, IndexOf gives -1. Every caret index is
                    // then above it, so the second branch below runs.
                    if (caretIndex <= curText.IndexOf('.'))
                    {
                        // LeftVal and RightVal are saved because the two parse calls below
                        // overwrite them; both are restored after splicing.
                        double tmpLeftVal = this.LeftVal;
                        int tmpRightVal = this.RightVal;
                        CheckExpFunction(inputText);
                        string PendText = "";
                        string curNumber = "";
                        string CurrentVal = LeftVal.ToString();
                        if (CurrentVal.IndexOf('.') != -1)
                        {
                            CurrentVal = CurrentVal.Substring(0, CurrentVal.IndexOf('.'));
                        }
                        if (curText != "")
                        {
                            CheckExpFunction(curText);
                            curNumber = LeftVal.ToString();
                            if (curNumber.IndexOf('.') != -1)
                            {
                                curNumber = curNumber.Substring(0, curNumber.IndexOf('.'));
                            }
                        }

                        // The integer part of the pasted mantissa is inserted at the caret inside
                        // the integer part of the current mantissa. Example: current "15.2", caret
                        // at 1, pasting "3.7" gives "15" with "3" inserted, "135", and then ".7"
                        // is appended to give "135.7".
                        PendText = curNumber.Insert(caretIndex, CurrentVal);
                        // Whether or not an exponent is present, the pasted text from its point to
                        // its end is appended, exponent included.
                        int CurExpIndex = inputText.IndexOf("E+");
                        if (CurExpIndex != -1)
                        {
                            PendText += inputText.Substring(inputText.IndexOf('.'), inputText.Length - inputText.IndexOf('.'));
                        }
                        else
                        {
                            PendText += inputText.Substring(inputText.IndexOf('.'), inputText.Length - inputText.IndexOf('.'));
                        }
                        curText = PendText;
                        this.LeftVal = tmpLeftVal;
                        this.RightVal = tmpRightVal;
                    }
                    else if (caretIndex > curText.IndexOf('.'))
                    {
                        // A caret after the existing point keeps the current integer part and
                        // replaces everything after it with the pasted text from its point on.
                        // Example: current "15.2", caret at 4, pasting "3.7" gives "15.7". Any
                        // exponent in the current text is dropped.
                        string pendText = "";
                        string curDoubleText = inputText.Substring(inputText.IndexOf('.'), inputText.Length - inputText.IndexOf('.'));
                        double tmpLeftVal = this.LeftVal;
                        int tmpRightVal = this.RightVal;
                        CheckExpFunction(curText);
                        string CurrentVal = LeftVal.ToString();
                        if (CurrentVal.IndexOf('.') != -1)
                        {
                            CurrentVal = CurrentVal.Substring(0, CurrentVal.IndexOf('.'));
                        }
                        pendText = CurrentVal + curDoubleText;
                        curText = pendText;
                        this.LeftVal = tmpLeftVal;
                        this.RightVal = tmpRightVal;
                    }
                }
                else
                {
                    // Inserts at SelectionStart. If the text already had a point, IsFilted has
                    // moved SelectionStart to that point while dropping the pasted one.
                    curText = curText.Insert(this.SelectionStart, inputText);
                }
            }
            else
            {
                int SelectIndex = this.SelectionStart;
                int SelectLen = this.SelectionLength;
                // With the whole text selected, the filtered paste replaces it outright.
                if (SelectLen == curText.Length)
                {
                    curText = inputText;
                }
                else if (-1 == inputText.IndexOf('.') && -1 == inputText.IndexOf("E+"))
                {
                    // A plain pasted number replaces the selected part of the text.
                    curText = curText.Remove(SelectIndex, SelectLen).Insert(SelectIndex, inputText);
                }
                else if (SelectIndex <= curText.IndexOf('.'))
                {
                    double tmpLeftVal = this.LeftVal;
                    int tmpRightVal = this.RightVal;
                    CheckExpFunction(inputText);
                    string PendText = "";
                    string curNumber = "";
                    string CurrentVal = LeftVal.ToString();
                    if (CurrentVal.IndexOf('.') != -1)
                    {
                        CurrentVal = CurrentVal.Substring(0, CurrentVal.IndexOf('.'));
                    }
                    
                    if (curText != "")
                    {
                        CheckExpFunction(curText);
                        curNumber = LeftVal.ToString();
                        if (curNumber.IndexOf('.') != -1)
                        {
                            curNumber = curNumber.Substring(0, curNumber.IndexOf('.'));
                        }
                    }

                    PendText = curNumber.Insert(caretIndex, CurrentVal);
                    int CurExpIndex = inputText.IndexOf("E+");
                    if (CurExpIndex != -1)
                    {
                        PendText += inputText.Substring(inputText.IndexOf('.'), inputText.Length - inputText.IndexOf('.'));
                    }
                    curText = PendText;
                    this.LeftVal = tmpLeftVal;
                    this.RightVal = tmpRightVal;
                }
                else if (SelectIndex > curText.IndexOf('.'))
                {
                    // Selection after the point: the current integer part is kept, and the pasted
                    // point and everything after it are appended, as in the caret case.
                    string pendText = "";
                    string curDoubleText = inputText.Substring(inputText.IndexOf('.'), inputText.Length - inputText.IndexOf('.'));
                    double tmpLeftVal = this.LeftVal;
                    int tmpRightVal = this.RightVal;
                    CheckExpFunction(curText);
                    string CurrentVal = LeftVal.ToString();
                    if (CurrentVal.IndexOf('.') != -1)
                    {
                        CurrentVal = CurrentVal.Substring(0, CurrentVal.IndexOf('.'));
                    }
                    pendText = CurrentVal + curDoubleText;
                    curText = pendText;
                    this.LeftVal = tmpLeftVal;
                    this.RightVal = tmpRightVal;
                }
            }
            // Writing Text raises OnTextChanged, which may still add a "+" if lastChar is 'E'.
            this.Text = curText;
        }

        #endregion

    /// <summary>
    /// Container created in InitializeComponent and disposed in Dispose.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
            // The designer container is disposed only on an explicit dispose. base.Dispose runs in
            // both cases.
            if (disposing) 
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code
    
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
