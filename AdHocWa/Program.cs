using AdHocWaApi;
using AdHocWaApi.Models;
using AdHocWaApi.ViewModels;

var builder = WebApplication.CreateBuilder(args);

// SupplierController takes its model and view models by constructor.
builder.Services.AddControllersWithViews();
builder.Services.AddTransient<Supplier>();
builder.Services.AddTransient<SupplierViewModel>();
builder.Services.AddTransient<SupplierForeachViewModel>();

var app = builder.Build();

// Functions reads the Web API's base address (WebApiBaseAddress) and the grid sizes from the settings.
Functions.Configuration = app.Configuration;

app.UseStaticFiles();
app.MapControllerRoute("default", "{controller=Home}/{action=Index}/{id?}");
app.Run();
