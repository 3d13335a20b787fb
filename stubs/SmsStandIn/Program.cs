// Stand-in for an SMS gateway: the program sends each SMS as a GET of the URL in its "defaultsms"
// setting (SettingProviders:defaultsms), with the number in `mobileno` and the text in `message`.
// This server listens on 127.0.0.1 (port 5090 unless --port says otherwise) and, instead of sending,
// appends each message as one JSON line {"number": …, "text": …} to the file --file names
// (sms.jsonl in the temp folder's ellano-sms, unless given), answering "OK" as the delivery report.
using System.Text.Json;

var port = "5090";
var file = Path.Combine(Path.GetTempPath(), "ellano-sms", "sms.jsonl");
for (var i = 0; i + 1 < args.Length; i += 2)
{
    if (args[i] == "--port") port = args[i + 1];
    if (args[i] == "--file") file = args[i + 1];
}
Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
var gate = new object();

var builder = WebApplication.CreateSlimBuilder();
builder.Logging.ClearProviders();
var app = builder.Build();
app.MapGet("/sms", (string mobileno, string message) =>
{
    var line = JsonSerializer.Serialize(new Dictionary<string, string> { ["number"] = mobileno, ["text"] = message ?? "" });
    lock (gate)
        File.AppendAllText(file, line + "\n");
    return Results.Text("OK");
});
app.Run("http://127.0.0.1:" + port);
