using AdHocWaApi.BusinessLayer;
using AdHocWaApi.Models;

var builder = WebApplication.CreateBuilder(args);

// The controllers take their model and business layer by constructor; each business layer is made
// with the connection string "AdHocWa" from the settings.
builder.Services.AddControllers();
builder.Services.AddTransient<Category>();
builder.Services.AddTransient<Product>();
builder.Services.AddTransient<Supplier>();
builder.Services.AddScoped<ICategoryBusinessLayer>(services => new CategoryBusinessLayer(GetConnectionString(services)));
builder.Services.AddScoped<IProductBusinessLayer>(services => new ProductBusinessLayer(GetConnectionString(services)));
builder.Services.AddScoped<ISupplierBusinessLayer>(services => new SupplierBusinessLayer(GetConnectionString(services)));

var app = builder.Build();
app.MapControllers();
app.Run();

static string GetConnectionString(IServiceProvider services) =>
    services.GetRequiredService<IConfiguration>().GetConnectionString("AdHocWa")
        ?? throw new InvalidOperationException("The connection string AdHocWa is missing from the settings.");
