// Stand-in for the device's application service (the device is not rebuilt).
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

/// <summary>
/// Remembers whether the application is installed; POST installs, DELETE removes
/// </summary>
public static class DeviceStub
{
    private static bool installed;

    public static void Main()
    {
        Start();
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>
    /// Starts listening on a background thread
    /// </summary>
    public static void Start()
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:8080/");
        listener.Start();
        new Thread(() =>
        {
            while (true)
                Answer(listener.GetContext());
        }) { IsBackground = true }.Start();
    }

    /// <summary>
    /// Applies one request to the remembered state and answers it
    /// </summary>
    private static void Answer(HttpListenerContext context)
    {
        string method = context.Request.HttpMethod;
        using (StreamReader reader = new StreamReader(context.Request.InputStream))
            Console.WriteLine(method + " " + reader.ReadToEnd());
        int status = 200;
        string text = "OK";
        if (method == "POST" && !installed)
            installed = true;
        else if (method == "DELETE" && installed)
            installed = false;
        else
        {
            status = 409;
            text = installed ? "Aplikacja jest już zainstalowana" : "Aplikacja nie jest zainstalowana";
        }
        context.Response.StatusCode = status;
        byte[] body = Encoding.UTF8.GetBytes(text);
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }
}
