/*
 * Runs the Braki program's entry point on a three-person preference instance written to a
 * temporary folder, captures its console output and checks it against an expected table of stable
 * matchings.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace Braki.Tests {
    public class MarriageTest {
        [Fact]
        public void PrintsAllStableMatchings() {
            // файлы задачи пишутся во временную папку, программа запускается в ней
            string dir = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllText(Path.Combine(dir, "Matrix.txt"), "3\n");
            File.WriteAllText(Path.Combine(dir, "Man.txt"), "1 2 3\n2 3 1\n3 1 2\n");
            File.WriteAllText(Path.Combine(dir, "Woman.txt"), "2 3 1\n3 1 2\n1 2 3\n");
            string cwd = Directory.GetCurrentDirectory();
            TextWriter stdout = Console.Out;
            StringWriter output = new StringWriter();
            try {
                Directory.SetCurrentDirectory(dir);
                Console.SetOut(output);
                Assembly.Load("Braki").EntryPoint.Invoke(null, null);
            }
            finally {
                // Console and working directory are restored even if the program throws, and the
                // directory is reset before deletion so the temporary folder is not the current
                // one.
                Console.SetOut(stdout);
                Directory.SetCurrentDirectory(cwd);
                Directory.Delete(dir, true);
            }
            // из шести паросочетаний устойчивы три
            string[] expected = {
                "№ | m1 m2 m3 ",
                "--------------",
                "1 | 1  2  3  ",
                "2 | 2  3  1  ",
                "3 | 3  1  2  ",
                ""
            };
            // The trailing empty element makes the joined expectation end with a newline, so the
            // program's final line break must match too.
            Assert.Equal(string.Join(Environment.NewLine, expected), output.ToString());
        }
    }
}
