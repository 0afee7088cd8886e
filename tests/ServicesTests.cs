using System;
using System.IO;
using System.Reflection;
using Xunit;
using NETCommon.Services;

namespace Tests
{
    // Services live as records of the advapi32 stand-in, in the folder O2P_SCM_DIR names.
    public class ServicesTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "o2p-scm-" + Guid.NewGuid().ToString("N"));

        public ServicesTests()
        {
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("O2P_SCM_DIR", folder);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("O2P_SCM_DIR", null);
            Directory.Delete(folder, true);
        }

        void AddService(string name, string account, string password)
        {
            File.WriteAllText(Path.Combine(folder, name), "account=" + account + "\npassword=" + password + "\n");
        }

        string Password(string name)
        {
            foreach (string line in File.ReadAllLines(Path.Combine(folder, name)))
                if (line.StartsWith("password="))
                    return line.Substring("password=".Length);
            return null;
        }

        [Fact]
        public void DeleteServiceRemovesTheNamedServicesThatExist()
        {
            AddService("Office2PDFASVC", "LocalSystem", "");
            AddService("Other", "LocalSystem", "");

            Assembly.Load("DeleteService").EntryPoint.Invoke(null, new object[] { new[] { " \"Office2PDFASVC\" ", "Missing" } });

            Assert.False(File.Exists(Path.Combine(folder, "Office2PDFASVC")));
            Assert.True(File.Exists(Path.Combine(folder, "Other")));
        }

        [Fact]
        public void ServiceAccountChangesToAUserAndBackKeepingThePasswordWhenNoneIsGiven()
        {
            AddService("Office2PDFASVC", "LocalSystem", "");
            using (SCM scm = new SCM())
            {
                Assert.True(scm.ChangeServiceAccount("Office2PDFASVC", @".\bob", "secret"));
                Assert.Equal(@".\bob", scm.GetServiceAccount("Office2PDFASVC"));

                Assert.True(scm.ChangeServiceAccount("Office2PDFASVC", @"DOMAIN\bob", null));
                Assert.Equal(@"DOMAIN\bob", scm.GetServiceAccount("Office2PDFASVC"));
                Assert.Equal("secret", Password("Office2PDFASVC"));

                Assert.True(scm.ChangeServiceAccount("Office2PDFASVC", "LocalSystem", ""));
                Assert.Equal("LocalSystem", scm.GetServiceAccount("Office2PDFASVC"));
                Assert.Equal("", Password("Office2PDFASVC"));

                Assert.False(scm.ChangeServiceAccount("Missing", "LocalSystem", ""));
            }
        }
    }
}
