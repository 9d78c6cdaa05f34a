/*
 * Starts the Windows Forms application. It registers a resolver that loads missing assemblies from
 * a dll folder under the base directory, fixes the UI culture to en-US and runs the main form.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace FENDARIA
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // Registered before any form is created so that later code can find its assemblies
            // there; returning null leaves the normal load failure.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                string dllName = new AssemblyName(args.Name).Name + ".dll";

                // Program.cs 在根目录，dll 文件夹也在根目录
                // 所以直接拼接 AppDomain.CurrentDomain.BaseDirectory（即根目录）
                string dllPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dll", dllName);

                if (File.Exists(dllPath))
                {
                    return Assembly.LoadFrom(dllPath);
                }

                return null;
            };

            // 测试用：先固定语言
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
