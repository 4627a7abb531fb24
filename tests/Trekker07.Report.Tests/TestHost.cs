using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit.Sdk;

// The tests share the program's folders, the print queue and ~/PDF: run them one after another (an attribute here,
// since the build generates no assembly information).
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Trekker07.Report.Tests
{
    /// <summary>
    /// Runs each test in a child process started from this folder: the forms find BaseForms.dll through
    /// Application.StartupPath, which is the folder of the process's executable, and the test runner's executable
    /// lives elsewhere. A test begins with <c>if (TestHost.InChild()) ...</c>, see <see cref="RunsHere"/>.
    /// </summary>
    public static class TestHost
    {
        private const string ChildVariable = "TREKKER_TEST_CHILD";

        /// <summary>Lets the runner's domain load the program (an .exe) beside the tests.</summary>
        static TestHost()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                string path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Executable), new AssemblyName(e.Name).Name + ".exe");
                return System.IO.File.Exists(path) ? Assembly.LoadFrom(path) : null;
            };
        }

        /// <summary>This test program where it was built (the runner may run a shadow copy elsewhere).</summary>
        private static string Executable => new Uri(typeof(TestHost).Assembly.CodeBase).LocalPath;

        /// <summary>Called by each test class's constructor, before the runner compiles a test body.</summary>
        public static void Prepare()
        {
        }

        /// <summary>
        /// True in the child process: the test body runs here. In the runner it starts the child for the calling
        /// test, fails the test when the child fails, and returns false so that the runner's test returns.
        /// </summary>
        public static bool RunsHere([CallerMemberName] string method = null)
        {
            if (Environment.GetEnvironmentVariable(ChildVariable) == "1")
                return true;
            Type testClass = new StackFrame(1).GetMethod().DeclaringType;
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Executable + "\" " + testClass.FullName + " " + method)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.EnvironmentVariables[ChildVariable] = "1";
            using (Process child = Process.Start(start))
            {
                var output = child.StandardOutput.ReadToEndAsync();
                string error = child.StandardError.ReadToEnd();
                if (!child.WaitForExit(120000))
                {
                    child.Kill();
                    throw new XunitException(method + " did not finish in time\n" + output.Result + error);
                }
                if (child.ExitCode != 0)
                    throw new XunitException(output.Result + error);
            }
            return false;
        }

        [STAThread]
        private static int Main(string[] args)
        {
            object test = Activator.CreateInstance(Type.GetType(args[0], true));
            try
            {
                test.GetType().GetMethod(args[1]).Invoke(test, null);
                return 0;
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
                return 1;
            }
            finally
            {
                (test as IDisposable)?.Dispose();
            }
        }
    }
}
