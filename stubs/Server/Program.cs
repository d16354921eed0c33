// Stand-in for the TurnUp backend (ABP API), Calendly/Progenda integrations and Google Places: the command-line start.
// dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080 [--seed path/to/seed.json]
using System;
using System.Linq;

string Option(string name) => args.Select((a, i) => a.StartsWith(name + "=") ? a[(name.Length + 1)..] : a == name && i + 1 < args.Length ? args[i + 1] : null).FirstOrDefault(v => v != null);

var url = Option("--urls") ?? Environment.GetEnvironmentVariable("ASPNETCORE_URLS") ?? "http://127.0.0.1:5080";
ServerStandIn.TurnUpServer.Build(url.Split(';')[0], Option("--seed")).Run();
