using System;
using System.Text;
using System.Reflection;
using System.IO;

namespace Integration.Controls
{
    public class ControlLog
    {
        public ControlLog(string strFnNameIn)
        {
            m_strFnName = strFnNameIn;
        }

        //
        // get the name of the current log file.
        //
        public static string GetLogFilePath()
        {
            // The log sits beside this library's assembly, not the host executable. If Location is
            // empty, only the bare file name is returned and it resolves against the current
            // directory.
            string t_str = System.Reflection.Assembly.GetExecutingAssembly().Location;

            string t_rootDir = null;
            if( t_str != null && t_str.Length > 0)
            {
                FileInfo t_fiExePath = new FileInfo(t_str);
                t_rootDir = t_fiExePath.Directory.FullName;
                t_rootDir = t_rootDir + "\\";
            }

            return t_rootDir + "ControlLog.txt";
        }

        public static void StartLog()
        {
            try
            {
                // Only the first successful call opens the file; later calls leave the open writer
                // and its state unchanged.
                if(m_oFpLog == null)
                {
                    m_bIsLoggingOn = false;
                    //
                    // Start logging.
                    //
                    string t_str_file = GetLogFilePath();

                    if (t_str_file == null || t_str_file.Length == 0)
                    {
                        return;
                    }


                    //
                    // Open the log file.
                    //
                    m_oFpLog = new StreamWriter(t_str_file, true, Encoding.Unicode);
                    if(m_oFpLog == null)
                    {
                        return;
                    }
                    m_bIsLoggingOn = true;

                    // print blank line first to distinguish new session entry
                    m_oFpLog.Write("\r\n");

                    m_oFpLog.Write("==============================================================\r\n");
                    m_oFpLog.Write("Logging started on ..... " + DateTime.Now.ToString());
                    m_oFpLog.Write("\r\n");
                    m_oFpLog.Write("\r\n");
                    m_oFpLog.Flush();
                    m_strLogFilePath = t_str_file;
                }
            }
            catch(Exception)
            {
                // We catch the exception and turn off logging
                m_bIsLoggingOn = false;
            }
        }

        public void FnEntry()
        {
            try
            {
                // Records the depth at entry so FnExit can check that calls were matched. This
                // happens before the logging check, so depth tracking keeps the same rule whether
                // or not logging is on.
                m_nUid = m_nTabs;

                if (m_oFpLog == null || !m_bIsLoggingOn)
                {
                    return;
                }

                ControlLog.Text("Enter : [" + m_strFnName + "]");
                // Depth only grows when a line was written; while logging is off it stays the same
                // and FnExit takes the reset path.
                m_nTabs++;
            }
            catch(Exception)
            {
                // We catch the exception and turn off logging
                m_bIsLoggingOn = false;
            }
        }

        public void FnExit()
        {
            try
            {
                // If this instance's entry depth is not one below the current depth, entry and
                // exit calls are out of step, for example an exit without an entry or nested calls
                // that never exited. The depth then resets to zero instead of going negative or
                // staying wrong.
                if (m_nUid != (m_nTabs-1) || m_nTabs == 0)
                {
                    // assume that the enter logFile line got
                    // printed out in the previous file that we are reading.
                    // so there is no correct value of m_nTabs.
                    // hence we just reset and start afresh.
                    m_nTabs = 0;
                }
                else
                {
                    m_nTabs--;
                }

                if (m_oFpLog == null || !m_bIsLoggingOn)
                {
                    return;
                }
                ControlLog.Text("Leave : [" + m_strFnName + "]");
            }
            catch(Exception)
            {
                // We catch the exception and turn off logging
                m_bIsLoggingOn = false;
            }
        }

        public static void Text(string strTextIn)
        {
            try
            {
                if (m_oFpLog == null || !m_bIsLoggingOn)
                {
                    return;
                }

                string strtabs = "";
                // Indentation is capped at 11 tabs however deep the nesting goes.
                for (int i = 0; i < m_nTabs && i<=10; i++)
                {
                    strtabs = strtabs + "\t";
                }

                // The depth counter and the other shared fields are read and updated outside this
                // lock; only the writes to the file are serialised. Each line is flushed so it
                // survives a crash.
                lock(SyncObject)
                {
                    m_oFpLog.Write(strtabs);
                    m_oFpLog.Write(strTextIn);
                    m_oFpLog.Write("\r\n");
                    m_oFpLog.Flush();
                }
            }
            catch(Exception)
            {
                // We catch the exception and turn off logging
                m_bIsLoggingOn = false;
            }

        }

        //
        // Function will take in a MethodBase reference generated by using the follow
        // syntax on the calling method and determine the fully qualified name of the
        // class and method name and appends it to the log file
        //
        // MethodBase callingMethod = MethodBase.GetCurrentMethod();
        public static void Text(MethodBase callingMethod)
        {
            try
            {
                String methodFullName = null;

                // Constructors report as "Type[Constructor]" and other members as "Type.Method". A
                // null callingMethod throws here, and the catch turns logging off.
                if (callingMethod.MemberType == MemberTypes.Constructor)
                {
                    methodFullName = callingMethod.DeclaringType.Name + "[Constructor]";
                }
                else
                {
                    methodFullName = callingMethod.DeclaringType.Name + "." + callingMethod.Name;
                }
                if (m_oFpLog == null || !m_bIsLoggingOn)
                {
                    return;
                }

                string strtabs = "";
                for (int i = 0; i < m_nTabs && i <= 10; i++)
                {
                    strtabs = strtabs + "\t";
                }

                lock (SyncObject)
                {
                    m_oFpLog.Write(strtabs);
                    m_oFpLog.Write(methodFullName);
                    m_oFpLog.Write("\r\n");
                    m_oFpLog.Flush();
                }
            }
            catch (Exception)
            {
                // We catch the exception and turn off logging
                m_bIsLoggingOn = false;
            }
        }

        public static void Error(string strTextIn)
        {
            try
            {
                if (m_oFpLog == null || !m_bIsLoggingOn)
                {
                    return;
                }

                string strtabs = "";
                for (int i = 0; i < m_nTabs && i <= 10; i++)
                {
                    strtabs = strtabs + "\t";
                }

                strtabs = strtabs + "ERROR: ";

                lock (SyncObject)
                {
                    m_oFpLog.Write(strtabs);
                    m_oFpLog.Write(strTextIn);
                    m_oFpLog.Write("\r\n");
                    m_oFpLog.Flush();
                }
            }
            catch (Exception)
            {
                // We catch the exception and turn off logging
                m_bIsLoggingOn = false;
            }
        }

        public static void ERROR_INFO(string strTextIn)
        {
            try
            {
                if (m_oFpLog == null || !m_bIsLoggingOn)
                {
                    return;
                }

                string strtabs = "";
                for (int i = 0; i < m_nTabs && i <= 10; i++)
                {
                    strtabs = strtabs + "\t";
                }

                strtabs = strtabs + "ERROR_INFO: ";

                lock (SyncObject)
                {
                    m_oFpLog.Write(strtabs);
                    m_oFpLog.Write(strTextIn);
                    m_oFpLog.Write("\r\n");
                    m_oFpLog.Flush();
                }
            }
            catch (Exception)
            {
                // We catch the exception and turn off logging
                m_bIsLoggingOn = false;
            }
        }

        /// <summary>
        /// Writes as ordinary text with no ERROR prefix. The "\n" gives the stack trace its own
        /// line without indentation, and a null ex turns logging off through the catch in Text.
        /// </summary>
        public static void Exception(Exception ex)
        {
            Text("Exception Occurred: " + ex.Message + "\nStackTrace:" + ex.StackTrace);
        }

        //
        // private members.
        //
        private static StreamWriter m_oFpLog = null;
        private static Boolean m_bIsLoggingOn = false;
        private static int m_nTabs = 0;
        private static String m_strLogFilePath = null;
        private string m_strFnName;
        private int m_nUid;
        private static object SyncObject = new object();
    }
}
