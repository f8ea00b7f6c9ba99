using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.Threading;
using Microsoft.Win32;

namespace WelveMexCustomSetupLib
{
  /// <summary>
  /// Installer that hands the device setup files to the CE application manager.
  /// </summary>
	[RunInstaller(true)]
  public class WelveMexInstallerClass : Installer
  {
    /// <summary>
    /// Path to ce application manager installation utility
    /// </summary>
    string appPath;

    /// <summary>
    /// What stopped the last install task, or null when the application manager ran
    /// </summary>
    Exception taskError;

    /// <summary>
    /// Holds components created in InitializeComponent so Dispose can release them.
    /// </summary>
    private IContainer components;

    /// <summary>
    /// Constructor
    /// </summary>
    public WelveMexInstallerClass()
    {
      InitializeComponent();
    }

    // This method is called when performing a Commit.  When this happens,
    // check and make sure that this system has ActiveSync installed, and 
    // the path to ce application manager.  If so, run it with the .ini file
    // for .NET Compact Framework, and then with the one for the application
		
    /// <summary>
    /// Commit Method
    /// </summary>
    /// <param name="savedState"></param>
    public override void Commit(IDictionary savedState)
		{
			// This must be called first to guarantee success
			base.Commit(savedState);
      // Now for our customizations
      // Thread synchronization of the .ini files
      AutoResetEvent reset;
      // Each ini file gets its own event and parameter object; Commit blocks on one before queuing
      // the next, so the runtime always finishes installing before the application starts.
      InstallParams param;
      // Try to get the full path to ceappmgr.exe
      RegistryKey key = null;
      key = Registry.LocalMachine.OpenSubKey("Software\\microsoft\\windows\\currentversion\\app paths\\ceappmgr.exe");
	      
      // We found the application manager and ActiveSync, so continue
      if (key != null)
      {
        // The default (unnamed) value of the App Paths key holds the full path of the executable;
        // a key without that value makes GetValue return null and ToString throw here.
        appPath = key.GetValue(null).ToString();
        key.Close();
        // appPath should never be null at this point, but
        // let's check it anyway out of due diligance
        if (appPath != null)
        {
          // Create synchronization object for the .ini file
          reset = new AutoResetEvent(false);
          // Create the parameters for this thread
          param = new InstallParams(reset, "NETCF.ini");
          // Put item on thread pool to execute
          ThreadPool.QueueUserWorkItem( new WaitCallback(RunInstallerTask), param);
          
          // wait for thread to signal AutoResetEvent
          param.Reset.WaitOne();
          reset.Close();
          // A runtime that did not install stops the setup before the application is handed on
          if (taskError != null)
            throw new Exception("Application manager did not run with " + param.IniFile, taskError);
          
          // Now the second ini file
          reset = new AutoResetEvent(false);
          // Create the parameters for this thread
          param = new InstallParams(reset, "WelveMex.ini");
          // Put item on thread pool to execute
          ThreadPool.QueueUserWorkItem( new WaitCallback(RunInstallerTask), param);
          
          // wait for thread to signal
          param.Reset.WaitOne();
          reset.Close();
          if (taskError != null)
            throw new Exception("Application manager did not run with " + param.IniFile, taskError);
        }
      }
      else
      {
        // Throwing from Commit makes the setup report failure, so nothing is handed to the devices
        // when the application manager is not registered.
        throw new Exception("ActiveSync Not Installed");
      }
		}
    // Run the install task in ceappmgr.exe
    private void RunInstallerTask(object iparam)
    {
      int delay = 0;
      // The callback is only queued with an InstallParams, so the cast is expected to succeed.
      InstallParams param = iparam as InstallParams;
      AutoResetEvent reset = param.Reset;

      // The install directory from the "targetdir" context parameter is joined directly to the
      // file name, so it must end with a path separator; the result is quoted because the
      // directory may contain spaces.
      string args = "\"" + Context.Parameters["targetdir"] + param.IniFile + "\"";

      Process p = new Process();
      try
      {
        p.StartInfo.FileName = appPath;
        p.StartInfo.Arguments = args;

        // Kickoff installer in ceappmgr
        p.Start();

        // Since this installation requires user input, 
        // check every second whether the process has exited
        while (!p.HasExited)
        {
          // sleep 1 second
          delay = 1000;
          // Polling at one-second intervals keeps the worker alive for as long as the user takes
          // with the application manager's prompts.
          Thread.Sleep(delay);
        }
      }
      catch (Exception e)
      {
        // Handed to Commit, which reports it; thrown here it would end the setup process
        taskError = e;
      }
      finally
      {
        p.Dispose();
        // signal awaiting parent thread that we are done with
        // our installation activity
        reset.Set();
      }
    }

    /// <summary>
    /// Dispose Method
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
    }
  
    // Small parameter object to pass to the thread
    /// <summary>
    /// Parameter object to pass to the worker thread
    /// </summary>
    public class InstallParams
    {
      private AutoResetEvent reset;
      private string strIniFile;

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="ev"></param>
      /// <param name="ini_file"></param>
      public InstallParams(AutoResetEvent ev, string ini_file) : base()
      {
        if (ev == null)
        {
          // A missing event would leave Commit waiting forever, so it is rejected up front.
          throw new Exception("Null reset event");
        }
        reset = ev;
        strIniFile = ini_file;
      }

      /// <summary>
      /// AutoResetEvent control
      /// </summary>
      public AutoResetEvent Reset
      {
        get { return reset; }
      }
      /// <summary>
      /// ini file for this thread
      /// </summary>
      public string IniFile
      {
        get { return strIniFile; }
      }
    }
	}
}
