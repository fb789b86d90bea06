/*
 * Builds one entity of each mapped type through its static Create… factory, which takes the
 * required values, then assigns one optional property and prints the type name with what the
 * entity holds. The last step assigns null to a required text property inside a try, prints the
 * caught message, then prints the property again to show the value kept after the rejected
 * assignment.
 */
using System;
using MapaEntidades;

namespace EjemploMapa
{
    /// <summary>
    /// Ejemplo breve: crea una entidad de cada tipo con su método Create…, da valor a una
    /// propiedad opcional, muestra lo que guarda y comprueba que una clave no admite null.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            // Factory arguments follow the factory's parameter order, not the printed order:
            // category name, discontinued flag, product id and product name, as
            // MapaEntidadesPruebas checks.
            Alphabetical_list_of_products producto = Alphabetical_list_of_products.CreateAlphabetical_list_of_products("Beverages", false, 1, "Chai");
            producto.UnitPrice = 18m;
            Console.WriteLine("{0}: {1} {2} ({3}) {4}", producto.GetType().Name, producto.ProductID, producto.ProductName, producto.CategoryName, producto.UnitPrice);

            Category_Sales_for_1997 categoria = Category_Sales_for_1997.CreateCategory_Sales_for_1997("Seafood");
            categoria.CategorySales = 131261.74m;
            Console.WriteLine("{0}: {1} {2}", categoria.GetType().Name, categoria.CategoryName, categoria.CategorySales);

            Customer_and_Suppliers_by_City ciudad = Customer_and_Suppliers_by_City.CreateCustomer_and_Suppliers_by_City("Alfreds Futterkiste", "Customers");
            ciudad.City = "Berlin";
            Console.WriteLine("{0}: {1} {2} {3}", ciudad.GetType().Name, ciudad.CompanyName, ciudad.Relationship, ciudad.City);

            // Arguments map to Discount, OrderID, ProductID, ProductName, Quantity and UnitPrice
            // in that order; 12 becomes the short Quantity, and ExtendedPrice is optional and set
            // on the next line.
            Order_Details_Extended linea = Order_Details_Extended.CreateOrder_Details_Extended(0.1f, 10248, 11, "Queso Cabrales", 12, 14m);
            linea.ExtendedPrice = 151.2m;
            Console.WriteLine("{0}: {1} {2} {3} x{4} {5} -{6} = {7}", linea.GetType().Name, linea.OrderID, linea.ProductID, linea.ProductName, linea.Quantity, linea.UnitPrice, linea.Discount, linea.ExtendedPrice);

            Order_Subtotals subtotal = Order_Subtotals.CreateOrder_Subtotals(10248);
            subtotal.Subtotal = 440m;
            Console.WriteLine("{0}: {1} {2}", subtotal.GetType().Name, subtotal.OrderID, subtotal.Subtotal);

            Products_Above_Average_Price caro = Products_Above_Average_Price.CreateProducts_Above_Average_Price("Côte de Blaye");
            caro.UnitPrice = 263.5m;
            Console.WriteLine("{0}: {1} {2}", caro.GetType().Name, caro.ProductName, caro.UnitPrice);

            Summary_of_Sales_by_Quarter trimestre = Summary_of_Sales_by_Quarter.CreateSummary_of_Sales_by_Quarter(10249);
            trimestre.ShippedDate = new DateTime(1996, 7, 10);
            Console.WriteLine("{0}: {1} {2:d} {3}", trimestre.GetType().Name, trimestre.OrderID, trimestre.ShippedDate, trimestre.Subtotal);

            Summary_of_Sales_by_Year anual = Summary_of_Sales_by_Year.CreateSummary_of_Sales_by_Year(10250);
            anual.Subtotal = 1552.6m;
            Console.WriteLine("{0}: {1} {2:d} {3}", anual.GetType().Name, anual.OrderID, anual.ShippedDate, anual.Subtotal);

            // The catch takes any Exception, so the message is printed whatever type the setter
            // throws; MapaEntidadesPruebas expects a ConstraintException for a key property.
            try
            {
                producto.ProductName = null;
            }
            catch (Exception Error)
            {
                Console.WriteLine("ProductName = null rechazado: {0}", Error.Message);
            }
            // Runs after the catch, so it shows that the rejected null left the earlier value in
            // place.
            Console.WriteLine("ProductName sigue siendo {0}", producto.ProductName);
        }
    }
}
