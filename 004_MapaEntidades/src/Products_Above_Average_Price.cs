/*
 * Entity Framework entity mapped to Products_Above_Average_Price in northwndModel, carrying a
 * product name and a nullable unit price. The name is the sole entity key, so the factory requires
 * it and leaves UnitPrice null. Each setter reports the change before and after writing its field.
 */
namespace MapaEntidades
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [Serializable()]
    [DataContract(IsReference=true)]
    [EdmEntityType(NamespaceName="northwndModel", Name="Products_Above_Average_Price")]
    public class Products_Above_Average_Price : EntityObject
    {
        private string _ProductName = default(string);
        private decimal? _UnitPrice = default(decimal?);

        public static Products_Above_Average_Price CreateProducts_Above_Average_Price(string productName)
        {
            Products_Above_Average_Price products_Above_Average_Price = new Products_Above_Average_Price();
            products_Above_Average_Price.ProductName = productName;
            return products_Above_Average_Price;
        }

        [DataMember()]
        [EdmScalarProperty(EntityKeyProperty=true, IsNullable=false)]
        public string ProductName
        {
            get
            {
                return this._ProductName;
            }
            set
            {
                this.ReportPropertyChanging("ProductName");
                // Passing false makes SetValidValue reject null, so both the factory and this
                // setter throw rather than store a null key.
                this._ProductName = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("ProductName");
            }
        }

        /// <summary>
        /// Unlike UnitPrice on the order-detail entity, this one is nullable and outside the key.
        /// </summary>
        [EdmScalarProperty()]
        [DataMember()]
        public decimal? UnitPrice
        {
            get
            {
                return this._UnitPrice;
            }
            set
            {
                this.ReportPropertyChanging("UnitPrice");
                this._UnitPrice = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("UnitPrice");
            }
        }
    }
}
