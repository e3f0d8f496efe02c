// Stand-in of the app's web server: serves the files of www/ (or of the folder given after the port) to the app, which reaches it as its http_proxy.
using System.Net;

var port = args.Length > 0 ? args[0] : "8080";
var root = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "www");
var listener = new HttpListener();
listener.Prefixes.Add($"http://+:{port}/");
listener.Start();
Console.WriteLine($"galmera listening on port {port}");
while (true)
{
    var context = listener.GetContext();
    var file = Path.Combine(root, Path.GetFileName(context.Request.Url.AbsolutePath));
    if (File.Exists(file))
    {
        context.Response.ContentType = "text/html";
        context.Response.OutputStream.Write(File.ReadAllBytes(file));
    }
    else
    {
        context.Response.StatusCode = 404;
    }
    context.Response.Close();
}
