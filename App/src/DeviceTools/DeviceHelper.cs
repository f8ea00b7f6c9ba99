/*
 * Gathers small device and UI helpers for a Windows CE app built on coredll and aygshell.
 * ReadDeviceId asks the kernel for a board ID through KernelIoControl, and ComputeMd5Hex turns
 * that ID into a grouped, uppercase MD5 string. AppendLog writes timestamped lines to a file
 * beside the running assembly, which it finds through GetAppDirectory and CombinePaths. The rest
 * are message boxes and control extensions, such as a tap-and-hold context menu driven by
 * SHRecognizeGesture. Most public methods route through the one-line wrappers in the helpers
 * region, which cast their object arguments to the concrete types they need.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Data;
using System.Security.Cryptography;
using System.IO;

namespace DeviceTools
{
    internal static partial class DeviceHelper
    {

        #region recognize gesture
        /// <summary>
        /// Mirrors the native gesture block passed to SHRecognizeGesture. Sequential layout keeps
        /// the fields in declared order when marshaled, so reordering or inserting fields changes
        /// what the native side reads.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct RecognizerInfo
        {
            /// <summary>
            /// Byte size of this struct as marshaled; ShowContextMenuAt fills it from
            /// Marshal.SizeOf before the call.
            /// </summary>
            public int Size;

            /// <summary>
            /// Window that owns the gesture; ShowContextMenuAt uses the active window.
            /// </summary>
            public IntPtr WindowHandle;

            /// <summary>
            /// Screen coordinates, not client coordinates, of the point being held.
            /// </summary>
            public int X;

            public int Y;

            /// <summary>
            /// Tells the recognizer what to do; ShowContextMenuAt sets it to ReturnCommand.
            /// </summary>
            public GestureAction Action;
        }

        /// <summary>
        /// Returns an int that ShowContextMenuAt compares with 1000 to decide whether to open the
        /// menu.
        /// </summary>
        [DllImport("aygshell")]
        private static extern int SHRecognizeGesture(ref RecognizerInfo gestureInfo);

        /// <summary>
        /// Supplies the window handle stored in RecognizerInfo.WindowHandle.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "GetActiveWindow", SetLastError = true)]
        public static extern IntPtr GetActiveWindow();
        #endregion

        #region device id
        /// <summary>
        /// Fills lpOutBuf and reports the number of bytes written through lpBytesReturned;
        /// ReadDeviceId trims its buffer to that count.
        /// </summary>
        [DllImport("coredll.dll")]
        private static extern bool KernelIoControl(int dwIoControlCode, IntPtr lpInBuf, int nInBufSize,
            byte[] lpOutBuf, int nOutBufSize, ref int lpBytesReturned);

        [DllImport("coredll.dll")]
        private static extern int
            GetDeviceUniqueID([In, Out] byte[] idBuff, int dwPresetIDBytes, int dwFlag,
        [In, Out] byte[] dwBytesReturned, out uint SOCVersion);

        /// <summary>
        /// Name of the log file relative to the app folder, used by AppendLog. It is decoded once,
        /// when the class is first used.
        /// </summary>
        static readonly string LogFileName = Resources2.PayloadLoader.DecodePayloadText(23092);
        static int DeviceType = 257;
        static int AccessMode = 0;
        static int MethodType = 0;
        /// <summary>
        /// With the values above, 257 &lt;&lt; 16 is 16842752 and the other shifted terms are 0, so
        /// the code is 16842752 | 84 = 16842836. Changing any of the three fields changes the code
        /// sent to KernelIoControl.
        /// </summary>
        static int IoctlGetDeviceId = DeviceType << 16 | AccessMode << 14 | 84 | MethodType;

        /// <summary>
        /// Get device id
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static byte[] ReadDeviceId()
        {

            // The full buffer length is passed below as the output size limit for the kernel call.
            byte[] baBuff = new byte[256];
            int iOutputSize = baBuff.Length;
            int lpBytesReturned = 0;
            bool bResult = false;

            // The request takes no input, so IntPtr.Zero and a size of 0 are passed.
            bResult = KernelIoControl(IoctlGetDeviceId, IntPtr.Zero, 0, baBuff, iOutputSize, ref lpBytesReturned);

            // 取设备主板的唯一代码
            if (bResult)
            {
                // Copies only the bytes the kernel reported. For example, 16 returned bytes give a
                // 16-byte array, not 256 bytes with trailing zeros.
                byte[] _id = new byte[lpBytesReturned];
                for (int i = 0; i < _id.Length; ++i)
                {
                    _id[i] = baBuff[i];
                }
                return _id;
            }
            else
            {
                // Callers must handle null; ComputeMd5Hex passes this result straight to
                // ComputeHash.
                return null;
            }
        }

        /// <summary>
        /// Get hashed device id
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string ComputeMd5Hex()
        {
            // The hash is only as stable as this ID. A failed read yields null here, and
            // ComputeHash does not accept a null array.
            byte[] id = ReadDeviceId();

            // MD5 always yields 16 bytes, so the loop below runs 16 times.
            Byte[] hash2 = ((MD5)CreateMd5()).ComputeHash(id);
            string ss = "";
            for (int ii = 0; ii < hash2.Length; ++ii)
            {
                // Formats each byte with the decoded format string and appends the results in byte
                // order.
                ss = (string)Concat2(ss, hash2[ii].ToString(Resources2.PayloadLoader.DecodePayloadText(23078)));
                // Adds the separator after every third byte: after bytes 3, 6, 9, 12 and 15. That
                // gives five separators and none after the sixteenth byte.
                if ((ii + 1) % 3 == 0)
                {
                    ss = (string)Concat2(ss, Resources2.PayloadLoader.DecodePayloadText(23086));
                }
            }
            // Upper-casing runs last, so it also applies to any letters in the separators.
            ss = (string)ToUpperCase(ss);

            return ss;
        }
        #endregion

        #region file

        /// <summary>
        /// Get application directory
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetAppDirectory()
        {
            // Turns the executing assembly's code-base URI into a local path and strips the file
            // name. The result is the folder that holds the assembly.
            return (string)GetDirectoryName(GetCodeBase(GetAssemblyName(GetExecutingAssembly())));
        }

        /// <summary>
        /// Get application folder
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAppFolder()
        {
            // Returns the same string, typed as object for object-based callers such as AppendLog.
            return GetAppDirectory();
        }

        /// <summary>
        /// Combine paths
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CombinePaths(object first, object second)
        {
            // Path.Combine returns the second path alone when that path is rooted.
            return Path.Combine(((string)(first)), ((string)(second)));
        }
        #endregion

        #region log
        /// <summary>
        /// Log some text
        /// </summary>
        /// <param name="message">text</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void AppendLog(object message)
        {
            // The path is rebuilt on every call, so the log always sits next to the running
            // assembly.
            string logPath = (string)CombinePaths(GetAppFolder(), LogFileName);
            // Append mode creates the file if it is missing and writes at its end, so earlier
            // lines are kept.
            System.IO.FileStream stream = new System.IO.FileStream(logPath, System.IO.FileMode.Append);
            System.IO.StreamWriter writer = new System.IO.StreamWriter(stream);
            try
            {
                DateTime now = GetNow();
                // Each line is the current time in the decoded format, then the decoded separator,
                // then the message. The message must be a string or null, because ConcatStrings
                // casts it.
                WriteLineTo(writer, ConcatStrings(now.ToString(Resources2.PayloadLoader.DecodePayloadText(22948)), Resources2.PayloadLoader.DecodePayloadText(22984), message));
            }
            finally
            {
                // Closing the writer also closes the file stream, so each call opens and releases
                // the file on its own, even when the line fails.
                CloseWriter(writer);
            }
        }
        #endregion

        #region validation
        /// <summary>
        /// Returns true for an empty string, since the loop never runs, and false at the first
        /// non-digit. char.IsDigit accepts any Unicode decimal digit, not only 0 to 9.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool IsAllDigits(object text)
        {
            for (int i = 0; i < GetLength(text); i++)
            {
                if (!IsDigitChar(CharAt(text, i)))
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region messagebox & progressbar
        /// <summary>
        /// Shows a modal OK dialog with the information icon and returns only after the user closes
        /// it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ShowInfo(object text, object caption)
        {
            MessageBox.Show((string)text, (string)caption, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ShowError(object text, object caption)
        {
            MessageBox.Show((string)text, (string)caption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Returns true only when the user picks Yes. Yes is the default button, so pressing Enter
        /// confirms.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool ConfirmYesNo(object text, object caption)
        {
            if (MessageBox.Show((string)text, (string)caption, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shows a message with decoded text and caption, OK button only and no icon.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ShowNotice()
        {
            ShowMessage(Resources2.PayloadLoader.DecodePayloadText(22990), Resources2.PayloadLoader.DecodePayloadText(23032));
        }
        #endregion

        #region extension

        /// <summary>
        /// Show ContextMenu
        /// </summary>
        /// <param name="control">Source control</param>
        /// <param name="x">X</param>
        /// <param name="y">Y</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ShowContextMenuAt(this object control, int x, int y)
        {
            // Controls with no ContextMenu skip the gesture check entirely.
            if (GetContextMenu(control) == null)
            {
                return;
            }

            // The gesture call needs screen coordinates, while ContextMenu.Show below takes the
            // original point relative to the control.
            System.Drawing.Point pt = PointToScreen(control, new System.Drawing.Point(x, y)); //Get screen coordinates

            var info = new RecognizerInfo();
            // Size must match the marshaled struct size for the native call to read the block.
            info.Size = GetSizeOf(GetTypeFromHandle(typeof(RecognizerInfo).TypeHandle));
            info.Action = GestureAction.ReturnCommand;
            info.X = pt.X;
            info.Y = pt.Y;
            info.WindowHandle = GetActiveWindow();

            // The menu opens only when SHRecognizeGesture returns exactly 1000; any other result
            // leaves it closed.
            if (1000 == SHRecognizeGesture(ref info)) //  Recognize gesture
            {
                ShowContextMenu(GetContextMenu(control), control, new System.Drawing.Point(x, y));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void InvokeOnUI(this object control, object method)
        {
            // Control.Invoke runs the delegate on the control's UI thread and blocks until it
            // finishes; method must be a Delegate.
            InvokeControl(control, method);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ResetControl(this object control)
        {
            // Clears the selection first and then the text, leaving a list control with no
            // selected item and empty text. The control must derive from ListControl, or the cast
            // in SetSelectedIndex fails.
            SetSelectedIndex(control, -1);
            SetText(control, "");
        }
        

        /// <summary>
        /// Format DateTime to object value
        /// </summary>
        /// <param name="dt">source DateTime</param>
        /// <returns>value</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static object ToDbValue(this System.Nullable<DateTime> dt)
        {
            // A null value maps to DBNull.Value, so the result can be used directly as a database
            // parameter value.
            if (dt.HasValue)
            {
                return dt.Value;
            }
            return System.DBNull.Value;
        }
        #endregion

        #region control

        /// <summary>
        /// Set value of Scrollbar by private member
        /// </summary>
        /// <param name="control"></param>
        /// <param name="value"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetScrollPosition(this object control, int value)
        {
            // Looks up a private instance field by its decoded name on the control's runtime type.
            // The field must hold a VScrollBar for the cast below to succeed.
            System.Reflection.FieldInfo field = control.GetType().GetField(Resources2.PayloadLoader.DecodePayloadText(23058), (System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.GetField));
            System.Windows.Forms.VScrollBar scrollBar = (System.Windows.Forms.VScrollBar)GetFieldValue(field, control);

            // Hidden scroll bars are left unchanged.
            if (IsVisible(scrollBar))
            {
                // ScrollBar.Value throws ArgumentOutOfRangeException when the value lies outside
                // Minimum to Maximum.
                SetScrollValue(scrollBar, value);
            }
        }
        #endregion

        #region string
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string SanitizeFileName(object name)
        {
            string result = (string)name;
            // Starts from the platform's invalid path characters. Wildcard and directory-separator
            // characters are added next, so the result works as a single name.
            char[] invalidChars = System.IO.Path.GetInvalidPathChars();
            System.Collections.Generic.List<System.Char> chars = new System.Collections.Generic.List<System.Char>(invalidChars);
            chars.Add('*');
            chars.Add('?');
            chars.Add('/');
            chars.Add('\\');
            // Each listed character becomes a space, so the length is kept: 'a/b?c' becomes 'a b
            // c'. Duplicates in the list are harmless, because a second pass finds nothing left to
            // replace.
            for (int i = 0; i < GetCount(chars); i++)
            {
                result = (string)ReplaceChar(result, chars[i], ' ');
            }
            return result;
        }
        #endregion

        #region helpers
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static DateTime GetNow()
        {
            return DateTime.Now;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object first, object second, object third)
        {
            // string.Concat treats a null argument as empty, so a null message still produces a
            // line.
            return string.Concat((string)first, (string)second, (string)third);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteLineTo(object writer, object text)
        {
            ((TextWriter)writer).WriteLine((string)text);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CloseWriter(object writer)
        {
            ((TextWriter)writer).Close();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static char CharAt(object text, int index)
        {
            // Throws when index is outside 0 to Length - 1; IsAllDigits keeps the index inside
            // that range.
            return ((string)text)[index];
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsDigitChar(char c)
        {
            return char.IsDigit(c);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetLength(object text)
        {
            return ((string)text).Length;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static DialogResult ShowMessageBox(object text, object caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show((string)text, (string)caption, buttons, icon, defaultButton);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static DialogResult ShowMessage(object text, object caption)
        {
            return MessageBox.Show((string)text, (string)caption);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetExecutingAssembly()
        {
            return Assembly.GetExecutingAssembly();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAssemblyName(object assembly)
        {
            return ((Assembly)assembly).GetName();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCodeBase(object assemblyName)
        {
            // CodeBase is a file URI; LocalPath converts it to a plain path and unescapes
            // sequences such as %20.
            return new Uri(((AssemblyName)assemblyName).CodeBase).LocalPath;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDirectoryName(object path)
        {
            return Path.GetDirectoryName((string)path);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReplaceChar(object text, char oldChar, char newChar)
        {
            return ((string)text).Replace(oldChar, newChar);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetCount(object list)
        {
            // Accepts only lists of char, which matches the list SanitizeFileName builds.
            return ((List<char>)list).Count;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetContextMenu(object control)
        {
            // Returns null when no menu is assigned, which ShowContextMenuAt checks first.
            return ((Control)control).ContextMenu;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Point PointToScreen(object control, Point point)
        {
            return ((Control)control).PointToScreen(point);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
        {
            return Type.GetTypeFromHandle(handle);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetSizeOf(Type type)
        {
            // Returns the marshaled size, which can differ from the managed size; it fills
            // RecognizerInfo.Size.
            return Marshal.SizeOf(type);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ShowContextMenu(object menu, object control, Point point)
        {
            ((ContextMenu)menu).Show((Control)control, point);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object InvokeControl(object control, object method)
        {
            return ((Control)control).Invoke((Delegate)method);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetSelectedIndex(object control, int index)
        {
            ((ListControl)control).SelectedIndex = index;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetText(object control, object text)
        {
            ((Control)control).Text = (string)text;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFieldValue(object field, object target)
        {
            return ((FieldInfo)field).GetValue(target);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsVisible(object control)
        {
            return ((Control)control).Visible;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetScrollValue(object scrollBar, int value)
        {
            ((ScrollBar)scrollBar).Value = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateMd5()
        {
            // Returns a new MD5 instance on each call; ComputeMd5Hex uses it for a single hash.
            return MD5.Create();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object Concat2(object first, object second)
        {
            // A null first argument is treated as empty, so the loop in ComputeMd5Hex can start
            // from any string.
            return string.Concat((string)first, (string)second);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ToUpperCase(object text)
        {
            // ToUpper uses the current culture's casing rules.
            return ((string)text).ToUpper();
        }
        #endregion
    }
}
