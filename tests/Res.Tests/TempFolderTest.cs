using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Xml.Linq;

namespace Res.Tests;

/// <summary>
/// Gives each test a temp folder of its own, and runs a program's entry point with a user's
/// arguments.
/// </summary>
public abstract class TempFolderTest : IDisposable
{
    /// <summary>
    /// A new folder with a unique name for each instance; xUnit builds one instance per test, so no
    /// two tests share files.
    /// </summary>
    private readonly DirectoryInfo _folder = Directory.CreateTempSubdirectory("res-tests-");

    protected string PathOf(string name) => Path.Combine(_folder.FullName, name);

    protected string Write(string name, string content)
    {
        var path = PathOf(name);
        File.WriteAllText(path, content);
        return path;
    }

    /// <summary>
    /// A bare root with data elements, without the resheader entries.
    /// </summary>
    protected string WriteResx(string name, params (string key, string value)[] data) =>
        Write(name, new XElement("root", data.Select(d =>
            new XElement("data", new XAttribute("name", d.key), new XElement("value", d.value)))).ToString());

    protected static void Run(Assembly program, params string[] args)
    {
        try
        {
            // The entry point takes the whole string[] as its single argument.
            program.EntryPoint!.Invoke(null, [args]);
        }
        catch (TargetInvocationException e)
        {
            // Rethrows the program's own exception with its stack, so Assert.Throws sees its real
            // type instead of TargetInvocationException.
            ExceptionDispatchInfo.Capture(e.InnerException!).Throw();
        }
    }

    public void Dispose() => _folder.Delete(true);
}
