-- The AdHocWa database: the Categories, Suppliers and Products tables that the SQL builders in
-- src/ read and write, and a few sample rows in each.

CREATE TABLE [dbo].[Categories] (
    [CategoryID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CategoryName] nvarchar(15) NOT NULL,
    [Description] ntext NULL
);

CREATE TABLE [dbo].[Suppliers] (
    [SupplierID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CompanyName] nvarchar(40) NOT NULL,
    [ContactName] nvarchar(30) NULL,
    [ContactTitle] nvarchar(30) NULL,
    [Address] nvarchar(60) NULL,
    [City] nvarchar(15) NULL,
    [Region] nvarchar(15) NULL,
    [PostalCode] nvarchar(10) NULL,
    [Country] nvarchar(15) NULL,
    [Phone] nvarchar(24) NULL,
    [Fax] nvarchar(24) NULL,
    [HomePage] ntext NULL
);

CREATE TABLE [dbo].[Products] (
    [ProductID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ProductName] nvarchar(40) NOT NULL,
    [SupplierID] int NULL REFERENCES [dbo].[Suppliers] ([SupplierID]),
    [CategoryID] int NULL REFERENCES [dbo].[Categories] ([CategoryID]),
    [QuantityPerUnit] nvarchar(20) NULL,
    [UnitPrice] money NULL,
    [UnitsInStock] smallint NULL,
    [UnitsOnOrder] smallint NULL,
    [ReorderLevel] smallint NULL,
    [Discontinued] bit NOT NULL DEFAULT 0
);

INSERT INTO [dbo].[Categories] ([CategoryName], [Description]) VALUES
    ('Beverages', 'Soft drinks, coffees, teas, beers, and ales'),
    ('Condiments', 'Sweet and savory sauces, relishes, spreads, and seasonings'),
    ('Confections', 'Desserts, candies, and sweet breads'),
    ('Dairy Products', 'Cheeses'),
    ('Grains/Cereals', 'Breads, crackers, pasta, and cereal'),
    ('Produce', 'Dried fruit and bean curd'),
    ('Meat/Poultry', 'Prepared meats'),
    ('Seafood', 'Seaweed and fish');

INSERT INTO [dbo].[Suppliers] ([CompanyName], [ContactName], [ContactTitle], [Address], [City], [Region], [PostalCode], [Country], [Phone], [Fax], [HomePage]) VALUES
    ('Harbor Tea Traders', 'Alice Moreau', 'Purchasing Manager', '12 Quay Street', 'Bristol', NULL, 'BS1 4DJ', 'UK', '0117 555 0101', NULL, NULL),
    ('Bayou Spice Company', 'Ben Carter', 'Order Administrator', '48 Canal Road', 'New Orleans', 'LA', '70117', 'USA', '(504) 555-0148', NULL, NULL),
    ('Copper Kettle Sweets', 'Chloe Dubois', 'Sales Representative', '9 Rue des Lilas', 'Lyon', NULL, '69002', 'France', '04 72 55 01 09', '04 72 55 01 10', NULL),
    ('Dune Valley Dairy', 'Daniel Okafor', 'Export Administrator', '300 Ridge Avenue', 'Boise', 'ID', '83702', 'USA', '(208) 555-0300', NULL, 'http://dunevalley.example/'),
    ('Elm Street Bakery', 'Eva Lindqvist', 'Marketing Manager', 'Almvagen 5', 'Uppsala', NULL, '753 20', 'Sweden', '018-555 05 05', NULL, NULL),
    ('Fjord Fisheries', 'Finn Hansen', 'Sales Manager', 'Bryggen 21', 'Bergen', NULL, '5003', 'Norway', '55 55 02 21', NULL, NULL),
    ('Golden Grain Mills', 'Grace Kim', 'Owner', '77 Prairie Lane', 'Winnipeg', 'MB', 'R3C 0A1', 'Canada', '(204) 555-0777', NULL, NULL),
    ('Hilltop Orchards', 'Hugo Rossi', 'Accounting Manager', 'Via Colle 3', 'Verona', NULL, '37121', 'Italy', '045 555 0303', NULL, NULL),
    ('Island Coffee Roasters', 'Ivy Tanaka', 'Sales Representative', '5 Harbor View', 'Kailua', 'HI', '96734', 'USA', '(808) 555-0505', NULL, NULL),
    ('Juniper Preserves', 'Jonas Weber', 'Product Manager', 'Lindenstrasse 14', 'Freiburg', NULL, '79098', 'Germany', '0761 555 014', NULL, NULL),
    ('Kestrel Noodle House', 'Kenji Mori', 'Owner', '2-8 Minato', 'Osaka', NULL, '552-0021', 'Japan', '06-5555-0208', NULL, NULL),
    ('Lakeside Cheese Co', 'Laura Novak', 'Quality Manager', '40 Shore Drive', 'Madison', 'WI', '53703', 'USA', '(608) 555-0440', NULL, NULL),
    ('Mill Creek Farms', 'Maria Lopez', 'Sales Agent', '8 Mill Road', 'Cork', NULL, 'T12 X2F4', 'Ireland', '021 555 0808', NULL, NULL);

INSERT INTO [dbo].[Products] ([ProductName], [SupplierID], [CategoryID], [QuantityPerUnit], [UnitPrice], [UnitsInStock], [UnitsOnOrder], [ReorderLevel], [Discontinued]) VALUES
    ('Harbor Breakfast Tea', 1, 1, '10 boxes x 20 bags', 18.00, 39, 0, 10, 0),
    ('Harbor Earl Grey', 1, 1, '24 - 12 oz tins', 19.50, 17, 40, 25, 0),
    ('Bayou Hot Sauce', 2, 2, '12 - 550 ml bottles', 10.00, 13, 70, 25, 0),
    ('Bayou Cajun Seasoning', 2, 2, '48 - 6 oz jars', 22.00, 53, 0, 0, 0),
    ('Copper Caramels', 3, 3, '30 gift boxes', 25.25, 120, 0, 25, 0),
    ('Copper Chocolate Drops', 3, 3, '20 - 2 kg bags', 12.75, 0, 30, 5, 1),
    ('Dune Valley Cheddar', 4, 4, '10 - 500 g pkgs', 21.00, 22, 30, 30, 0),
    ('Elm Rye Crispbread', 5, 5, '12 - 250 g pkgs', 9.00, 61, 0, 25, 0),
    ('Golden Oat Flakes', 7, 5, '24 - 500 g boxes', 7.45, 36, 0, 20, 0),
    ('Hilltop Dried Pears', 8, 6, '12 - 1 lb pkgs', 30.00, 15, 0, 10, 0),
    ('Island Kona Coffee', 9, 1, '16 - 500 g tins', 46.00, 17, 10, 0, 0),
    ('Juniper Berry Jam', 10, 2, '12 - 12 oz jars', 15.00, 76, 0, 30, 0),
    ('Kestrel Udon', 11, 5, '32 - 1 kg pkgs', 14.00, 26, 0, 0, 0),
    ('Lakeside Gouda', 12, 4, '1 kg pkg', 36.00, 42, 0, 0, 0),
    ('Lakeside Blue', 12, 4, '24 - 200 g pkgs', 34.80, 0, 0, 0, 1);
