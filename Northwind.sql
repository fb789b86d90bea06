-- Northwind: las tablas, filas y procedimientos que usan las partes del proyecto.
-- T-SQL válido también en un SQL Server real; los lotes se separan con GO.

CREATE TABLE Employees (
    EmployeeID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    LastName nvarchar(20) NOT NULL,
    FirstName nvarchar(10) NOT NULL,
    Title nvarchar(30) NULL,
    TitleOfCourtesy nvarchar(25) NULL,
    BirthDate datetime NULL,
    HireDate datetime NULL,
    Address nvarchar(60) NULL,
    City nvarchar(15) NULL,
    Region nvarchar(15) NULL,
    PostalCode nvarchar(10) NULL,
    Country nvarchar(15) NULL,
    HomePhone nvarchar(24) NULL,
    Extension nvarchar(4) NULL,
    Photo image NULL,
    Notes ntext NULL,
    ReportsTo int NULL CONSTRAINT FK_Employees_Employees REFERENCES Employees (EmployeeID),
    PhotoPath nvarchar(255) NULL
)
GO
CREATE TABLE EmployeeTerritories (
    EmployeeID int NOT NULL CONSTRAINT FK_EmployeeTerritories_Employees REFERENCES Employees (EmployeeID),
    TerritoryID nvarchar(20) NOT NULL,
    CONSTRAINT PK_EmployeeTerritories PRIMARY KEY (EmployeeID, TerritoryID)
)
GO
CREATE TABLE Customers (
    CustomerID nchar(5) NOT NULL PRIMARY KEY
)
GO
CREATE TABLE Products (
    ProductID int IDENTITY(1,1) NOT NULL PRIMARY KEY
)
GO
CREATE TABLE Orders (
    OrderID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CustomerID nchar(5) NULL CONSTRAINT FK_Orders_Customers REFERENCES Customers (CustomerID),
    EmployeeID int NULL CONSTRAINT FK_Orders_Employees REFERENCES Employees (EmployeeID),
    OrderDate datetime NULL,
    RequiredDate datetime NULL,
    ShippedDate datetime NULL,
    ShipVia int NULL,
    Freight money NULL,
    ShipName nvarchar(40) NULL,
    ShipAddress nvarchar(60) NULL,
    ShipCity nvarchar(15) NULL,
    ShipRegion nvarchar(15) NULL,
    ShipPostalCode nvarchar(10) NULL,
    ShipCountry nvarchar(15) NULL
)
GO
CREATE TABLE [Order Details] (
    OrderID int NOT NULL CONSTRAINT FK_Order_Details_Orders REFERENCES Orders (OrderID),
    ProductID int NOT NULL CONSTRAINT FK_Order_Details_Products REFERENCES Products (ProductID),
    UnitPrice money NOT NULL,
    Quantity smallint NOT NULL,
    Discount real NOT NULL,
    CONSTRAINT PK_Order_Details PRIMARY KEY (OrderID, ProductID)
)
GO

-- Filas: un jefe (2), dos empleados a su cargo con pedidos (1 y 3)
-- y uno sin pedidos ni subordinados que tiene territorios (4).
INSERT INTO Customers (CustomerID) VALUES ('ANATR')
SET IDENTITY_INSERT Products ON
INSERT INTO Products (ProductID) VALUES (11)
INSERT INTO Products (ProductID) VALUES (12)
INSERT INTO Products (ProductID) VALUES (59)
SET IDENTITY_INSERT Products OFF
SET IDENTITY_INSERT Employees ON
INSERT INTO Employees (EmployeeID, LastName, FirstName, Title, TitleOfCourtesy, BirthDate, HireDate, City, Country, ReportsTo)
    VALUES (2, 'Fuller', 'Andrew', 'Vice President, Sales', 'Dr.', '1952-02-19T00:00:00', '1992-08-14T00:00:00', 'Tacoma', 'USA', NULL)
INSERT INTO Employees (EmployeeID, LastName, FirstName, Title, TitleOfCourtesy, BirthDate, HireDate, City, Country, ReportsTo)
    VALUES (1, 'Davolio', 'Nancy', 'Sales Representative', 'Ms.', '1948-12-08T00:00:00', '1992-05-01T00:00:00', 'Seattle', 'USA', 2)
INSERT INTO Employees (EmployeeID, LastName, FirstName, Title, TitleOfCourtesy, BirthDate, HireDate, City, Country, ReportsTo)
    VALUES (3, 'Leverling', 'Janet', 'Sales Representative', 'Ms.', '1963-08-30T00:00:00', '1992-04-01T00:00:00', 'Kirkland', 'USA', 2)
INSERT INTO Employees (EmployeeID, LastName, FirstName, Title, TitleOfCourtesy, BirthDate, HireDate, City, Country, ReportsTo)
    VALUES (4, 'Peacock', 'Margaret', 'Sales Representative', 'Mrs.', '1937-09-19T00:00:00', '1993-05-03T00:00:00', 'Redmond', 'USA', 2)
SET IDENTITY_INSERT Employees OFF
INSERT INTO EmployeeTerritories (EmployeeID, TerritoryID) VALUES (4, '20852')
INSERT INTO EmployeeTerritories (EmployeeID, TerritoryID) VALUES (4, '27403')
INSERT INTO EmployeeTerritories (EmployeeID, TerritoryID) VALUES (1, '06897')
SET IDENTITY_INSERT Orders ON
INSERT INTO Orders (OrderID, CustomerID, EmployeeID, OrderDate) VALUES (10248, 'ANATR', 1, '1996-07-04T00:00:00')
INSERT INTO Orders (OrderID, CustomerID, EmployeeID, OrderDate) VALUES (10250, 'ANATR', 3, '1996-07-08T00:00:00')
SET IDENTITY_INSERT Orders OFF
GO

-- Graba un empleado: actualiza el que tiene @IDEmpleado o lo inserta con ese identificador.
-- CEmpleado envía 0 como jefe cuando no lo hay.
CREATE PROCEDURE procGrabarEmpleado
    @IDEmpleado int, @Apellido nvarchar(20), @Nombre nvarchar(10), @Cargo nvarchar(30),
    @TratoCortesia nvarchar(25), @FechaNacim datetime, @FechaContrato datetime,
    @Direccion nvarchar(60), @Poblacion nvarchar(15), @Provincia nvarchar(15),
    @CodigoPost nvarchar(10), @Pais nvarchar(15), @TelFijo nvarchar(24), @Extension nvarchar(4),
    @Foto image, @Comentarios ntext, @IDJefe int, @ArchivoImagen nvarchar(255)
AS
IF @IDJefe = 0
    SET @IDJefe = NULL
IF EXISTS (SELECT * FROM Employees WHERE EmployeeID = @IDEmpleado)
    UPDATE Employees SET LastName = @Apellido, FirstName = @Nombre, Title = @Cargo,
        TitleOfCourtesy = @TratoCortesia, BirthDate = @FechaNacim, HireDate = @FechaContrato,
        Address = @Direccion, City = @Poblacion, Region = @Provincia, PostalCode = @CodigoPost,
        Country = @Pais, HomePhone = @TelFijo, Extension = @Extension, Photo = @Foto,
        Notes = @Comentarios, ReportsTo = @IDJefe, PhotoPath = @ArchivoImagen
    WHERE EmployeeID = @IDEmpleado
ELSE
BEGIN
    SET IDENTITY_INSERT Employees ON
    INSERT INTO Employees (EmployeeID, LastName, FirstName, Title, TitleOfCourtesy, BirthDate, HireDate,
        Address, City, Region, PostalCode, Country, HomePhone, Extension, Photo, Notes, ReportsTo, PhotoPath)
    VALUES (@IDEmpleado, @Apellido, @Nombre, @Cargo, @TratoCortesia, @FechaNacim, @FechaContrato,
        @Direccion, @Poblacion, @Provincia, @CodigoPost, @Pais, @TelFijo, @Extension, @Foto, @Comentarios,
        @IDJefe, @ArchivoImagen)
    SET IDENTITY_INSERT Employees OFF
END
GO

-- Lee en los parámetros de salida los campos del empleado @IDEmpleado.
CREATE PROCEDURE procLeerEmpleado
    @IDEmpleado int,
    @Apellido nvarchar(20) OUTPUT, @Nombre nvarchar(10) OUTPUT, @Cargo nvarchar(30) OUTPUT,
    @TratoCortesia nvarchar(25) OUTPUT, @FechaNacim datetime OUTPUT, @FechaContrato datetime OUTPUT,
    @Direccion nvarchar(60) OUTPUT, @Poblacion nvarchar(15) OUTPUT, @Provincia nvarchar(15) OUTPUT,
    @CodigoPost nvarchar(10) OUTPUT, @Pais nvarchar(15) OUTPUT, @TelFijo nvarchar(24) OUTPUT,
    @Extension nvarchar(4) OUTPUT, @IDJefe int OUTPUT, @ArchivoImagen nvarchar(255) OUTPUT
AS
SELECT @Apellido = LastName, @Nombre = FirstName, @Cargo = Title, @TratoCortesia = TitleOfCourtesy,
    @FechaNacim = BirthDate, @FechaContrato = HireDate, @Direccion = Address, @Poblacion = City,
    @Provincia = Region, @CodigoPost = PostalCode, @Pais = Country, @TelFijo = HomePhone,
    @Extension = Extension, @IDJefe = ReportsTo, @ArchivoImagen = PhotoPath
FROM Employees WHERE EmployeeID = @IDEmpleado
GO

-- Devuelve la foto del empleado @id.
CREATE PROCEDURE get_fotoempleado @id int
AS
SELECT Photo FROM Employees WHERE EmployeeID = @id
GO

-- Una fila con año, mes, día, hora, minuto y segundo del reloj del servidor.
CREATE PROCEDURE fechahora
AS
DECLARE @ahora datetime
SET @ahora = GETDATE()
SELECT YEAR(@ahora) AS Anio, MONTH(@ahora) AS Mes, DAY(@ahora) AS Dia,
    DATEPART(hh, @ahora) AS Hora, DATEPART(mi, @ahora) AS Minuto, DATEPART(ss, @ahora) AS Segundo
GO
