/*
 * Checks the entity classes without a database: each static Create… sets the values passed and
 * leaves optional properties null, and a required text property rejects null with
 * ConstraintException while keeping its value, whereas an optional one accepts null.
 */
using System;
using System.Data;
using MapaEntidades;
using Xunit;

namespace Pruebas
{
    public class MapaEntidadesPruebas
    {
        [Fact]
        public void CadaFabricaDaValorALaClaveYLasOpcionalesEmpiezanNulas()
        {
            var producto = Alphabetical_list_of_products.CreateAlphabetical_list_of_products("Beverages", true, 1, "Chai");
            var linea = Order_Details_Extended.CreateOrder_Details_Extended(0.1f, 10248, 11, "Queso", 12, 14m);

            Assert.Equal(new object[] { "Beverages", true, 1, "Chai", null }, new object[] { producto.CategoryName, producto.Discontinued, producto.ProductID, producto.ProductName, producto.UnitPrice });
            // Quantity is a short, so 12 must be compared as (short)12 for the object arrays to
            // match.
            Assert.Equal(new object[] { 0.1f, 10248, 11, "Queso", (short)12, 14m, null }, new object[] { linea.Discount, linea.OrderID, linea.ProductID, linea.ProductName, linea.Quantity, linea.UnitPrice, linea.ExtendedPrice });
            Assert.Equal("Seafood", Category_Sales_for_1997.CreateCategory_Sales_for_1997("Seafood").CategoryName);
            Assert.Equal("Customers", Customer_and_Suppliers_by_City.CreateCustomer_and_Suppliers_by_City("Alfreds", "Customers").Relationship);
            Assert.Equal(10248, Order_Subtotals.CreateOrder_Subtotals(10248).OrderID);
            Assert.Equal("Chai", Products_Above_Average_Price.CreateProducts_Above_Average_Price("Chai").ProductName);
            Assert.Null(Summary_of_Sales_by_Quarter.CreateSummary_of_Sales_by_Quarter(10249).ShippedDate);
            Assert.Equal(10250, Summary_of_Sales_by_Year.CreateSummary_of_Sales_by_Year(10250).OrderID);
        }

        [Fact]
        public void UnaClaveDeTextoRechazaNullYConservaSuValorYUnaOpcionalLoAdmite()
        {
            var ciudad = Customer_and_Suppliers_by_City.CreateCustomer_and_Suppliers_by_City("Alfreds", "Customers");

            // The setter throws System.Data.ConstraintException and the earlier value survives.
            Assert.Throws<ConstraintException>(() => ciudad.CompanyName = null);
            Assert.Equal("Alfreds", ciudad.CompanyName);
            ciudad.City = "Berlin";
            // An optional property accepts null even after holding a value.
            ciudad.City = null;
            Assert.Null(ciudad.City);
        }
    }
}
