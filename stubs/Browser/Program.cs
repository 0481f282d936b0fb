// Stands in for the C#-to-JavaScript translator's runtime binding: the page's side of the client.
// Main hands the browser's globals to RTE and calls the client's start; resource.js hands its
// strings to the application through LoadResource.
using System;
using System.Linq;
using System.Runtime.InteropServices.JavaScript;
using CS2JS.JavaScript;
using CS2JS.JavaScript.Browser;
using CS2JS.JavaScript.HTML;
using Newtonsoft.Json.Linq;

[assembly: System.Runtime.Versioning.SupportedOSPlatform("browser")]

public partial class Host : IHost
{
    public static void Main()
    {
        RTE.Host = new Host();
        Applications.Chat.Program.Start();
    }

    readonly Js global = Js.Wrap(JSHost.GlobalThis);

    public CS2JS.JavaScript.Console console => (Js)global["console"];
    public Window window => global;
    public Navigator navigator => (Js)global["navigator"];
    public JSON JSON => (Js)global["JSON"];

    public object Create(string name, params object[] args) => Js.New(name, args);
    public void HookConsole(Action<string, int> callback) => Js.HookConsole(callback);

    /// <summary>
    /// Takes resource.js's [kind, key, text] entries as the JSON of its array.
    /// </summary>
    [JSExport]
    public static void LoadResource(string json)
    {
        var map = new Array<Array<object>>();
        foreach (var r in JArray.Parse(json))
            map.push(new Array<object>(r.Select(v => ((JValue)v).Value).ToArray()));
        DORSANIA.Application.Instance.LoadResource(map);
    }
}
