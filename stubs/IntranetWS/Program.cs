// Stands in for the intranet web service (ZALLAFEN.Intranet.App.WS) that the app's managers call.
// Start: dotnet run --project stubs/IntranetWS --urls http://127.0.0.1:5080 [--data path/to/data.json]
new IntranetWS.Server(args).App.Run();
