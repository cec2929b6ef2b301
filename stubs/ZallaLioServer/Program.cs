// Stand-in for the ZallaLio server: its svcOutlookAddin SOAP service at
// /Services/svcOutlookAddin.asmx on 127.0.0.1. Settings (command line --Name value, or
// environment ZALLALIO_Name): Port (5088), Version (3.1.2500; 3.1.2341 or lower is the older
// server), Users (users.txt beside the program).
using SoapCore;
using ZallaLioServer;

WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
builder.Configuration.AddEnvironmentVariables("ZALLALIO_");
string port = builder.Configuration["Port"] ?? "5088";
string version = builder.Configuration["Version"] ?? "3.1.2500";
string users = builder.Configuration["Users"] ?? Path.Combine(AppContext.BaseDirectory, "users.txt");
builder.WebHost.UseUrls("http://127.0.0.1:" + port);
builder.Services.AddSoapCore();
builder.Services.AddSingleton<IsvcOutlookAddin>(new SvcOutlookAddin(new Users(users), new ItemStore(), version));

WebApplication app = builder.Build();
((IApplicationBuilder)app).UseSoapEndpoint<IsvcOutlookAddin>("/Services/svcOutlookAddin.asmx", new SoapEncoderOptions(), SoapSerializer.XmlSerializer);
app.Run();
