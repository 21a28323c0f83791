// Stands in for FCM's send endpoint: prints each request body and answers 200.
using System.Net;

var listener = new HttpListener();
listener.Prefixes.Add("http://127.0.0.1:8765/fcm/send/");
listener.Start();
while (true)
{
    var context = await listener.GetContextAsync();
    Console.WriteLine(await new StreamReader(context.Request.InputStream).ReadToEndAsync());
    context.Response.Close();
}
