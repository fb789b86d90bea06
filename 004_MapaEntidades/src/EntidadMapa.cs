/*
 * Defines three read-only-shaped record types that Entity Framework materializes from the
 * northwndModel conceptual model, each deriving from EntityObject so the object context can track
 * it. Callers build new instances through each type's static Create method, which fills only the
 * key members. They then set optional members through the properties. Every property setter
 * follows the same sequence: it notifies the tracker that a change is starting, validates and
 * stores the value, then notifies that the change has finished. That sequence lets the context
 * capture the original value and raise PropertyChanging and PropertyChanged.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace MapaEntidades
{
    #region Entities
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="northwndModel", Name="Alphabetical_list_of_products")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class Alphabetical_list_of_products : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new Alphabetical_list_of_products object.
        /// </summary>
        /// <param name="categoryName">Initial value of the CategoryName property.</param>
        /// <param name="discontinued">Initial value of the Discontinued property.</param>
        /// <param name="productID">Initial value of the ProductID property.</param>
        /// <param name="productName">Initial value of the ProductName property.</param>
        public static Alphabetical_list_of_products CreateAlphabetical_list_of_products(global::System.String categoryName, global::System.Boolean discontinued, global::System.Int32 productID, global::System.String productName)
        {
            // The factory sets exactly the four members marked as entity key parts, which together
            // form a composite key. The string arguments pass through setters that reject null, so
            // CreateAlphabetical_list_of_products(null, false, 1, "x") throws a
            // ConstraintException before the object is returned. Optional members such as
            // UnitPrice stay at their defaults (null) until assigned.
            Alphabetical_list_of_products alphabetical_list_of_products = new Alphabetical_list_of_products();
            alphabetical_list_of_products.CategoryName = categoryName;
            alphabetical_list_of_products.Discontinued = discontinued;
            alphabetical_list_of_products.ProductID = productID;
            alphabetical_list_of_products.ProductName = productName;
            return alphabetical_list_of_products;
        }
        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.Nullable<global::System.Int32> CategoryID
        {
            get
            {
                return _CategoryID;
            }
            // Every setter in these classes uses the same three-step pattern. The ordering
            // matters: ReportPropertyChanging must run before the field changes so the change
            // tracker can record the original value, and ReportPropertyChanged must follow so the
            // entity is marked modified with the new value.
            set
            {
                ReportPropertyChanging("CategoryID");
                // For a nullable value type, SetValidValue passes the value through unchanged,
                // including null, so no constraint check happens here.
                _CategoryID = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("CategoryID");
            }
        }
        /// <summary>
        /// Backing field read directly by the getter; writing it directly would bypass change
        /// notification and leave the context unaware of the edit.
        /// </summary>
        private global::System.Nullable<global::System.Int32> _CategoryID;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String CategoryName
        {
            get
            {
                return _CategoryName;
            }
            set
            {
                ReportPropertyChanging("CategoryName");
                // The false argument declares the string non-nullable, matching IsNullable=false
                // on the attribute, so assigning null throws a ConstraintException and the field
                // keeps its previous value.
                _CategoryName = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("CategoryName");
            }
        }
        /// <summary>
        /// Holds one of four composite-key parts; once the entity is attached to a context, Entity
        /// Framework refuses changes to key members, so this should be set before attaching.
        /// </summary>
        private global::System.String _CategoryName;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean Discontinued
        {
            get
            {
                return _Discontinued;
            }
            set
            {
                ReportPropertyChanging("Discontinued");
                // Even a bool takes part in the key here, so two rows differing only in
                // Discontinued are distinct entities to the context.
                _Discontinued = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Discontinued");
            }
        }
        private global::System.Boolean _Discontinued;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 ProductID
        {
            get
            {
                return _ProductID;
            }
            set
            {
                ReportPropertyChanging("ProductID");
                // The int key part gets no range check; any Int32 value, including zero or
                // negative numbers, is stored as given.
                _ProductID = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ProductID");
            }
        }
        private global::System.Int32 _ProductID;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String ProductName
        {
            get
            {
                return _ProductName;
            }
            set
            {
                ReportPropertyChanging("ProductName");
                // Same non-null rule as CategoryName: null throws, while an empty string is
                // accepted because only null is checked.
                _ProductName = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("ProductName");
            }
        }
        private global::System.String _ProductName;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String QuantityPerUnit
        {
            get
            {
                return _QuantityPerUnit;
            }
            set
            {
                ReportPropertyChanging("QuantityPerUnit");
                // The true argument allows null, so clearing QuantityPerUnit by assigning null
                // succeeds and is tracked like any other change.
                _QuantityPerUnit = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("QuantityPerUnit");
            }
        }
        private global::System.String _QuantityPerUnit;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.Nullable<global::System.Int16> ReorderLevel
        {
            get
            {
                return _ReorderLevel;
            }
            set
            {
                ReportPropertyChanging("ReorderLevel");
                // ReorderLevel, UnitsInStock and UnitsOnOrder are nullable Int16, so values
                // outside -32768..32767 cannot reach this setter at all; the narrowing must happen
                // in the caller's code.
                _ReorderLevel = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ReorderLevel");
            }
        }
        private global::System.Nullable<global::System.Int16> _ReorderLevel;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.Nullable<global::System.Int32> SupplierID
        {
            get
            {
                return _SupplierID;
            }
            set
            {
                ReportPropertyChanging("SupplierID");
                // Nullable and not part of the key, so it can change freely after the entity is
                // attached.
                _SupplierID = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("SupplierID");
            }
        }
        private global::System.Nullable<global::System.Int32> _SupplierID;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.Nullable<global::System.Decimal> UnitPrice
        {
            get
            {
                return _UnitPrice;
            }
            set
            {
                ReportPropertyChanging("UnitPrice");
                // Decimal values are stored with their scale intact; no rounding is applied here.
                _UnitPrice = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("UnitPrice");
            }
        }
        private global::System.Nullable<global::System.Decimal> _UnitPrice;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.Nullable<global::System.Int16> UnitsInStock
        {
            get
            {
                return _UnitsInStock;
            }
            set
            {
                ReportPropertyChanging("UnitsInStock");
                // Follows the same nullable pattern as ReorderLevel; null means no value was
                // loaded or set.
                _UnitsInStock = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("UnitsInStock");
            }
        }
        private global::System.Nullable<global::System.Int16> _UnitsInStock;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.Nullable<global::System.Int16> UnitsOnOrder
        {
            get
            {
                return _UnitsOnOrder;
            }
            set
            {
                ReportPropertyChanging("UnitsOnOrder");
                // The last optional member of this type; neither the factory nor the key uses it.
                _UnitsOnOrder = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("UnitsOnOrder");
            }
        }
        private global::System.Nullable<global::System.Int16> _UnitsOnOrder;
    
        #endregion
    
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="northwndModel", Name="Category_Sales_for_1997")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class Category_Sales_for_1997 : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new Category_Sales_for_1997 object.
        /// </summary>
        /// <param name="categoryName">Initial value of the CategoryName property.</param>
        public static Category_Sales_for_1997 CreateCategory_Sales_for_1997(global::System.String categoryName)
        {
            // This type has a single key member, so the factory takes one argument. Passing null
            // throws through the CategoryName setter's non-null check, and CategorySales is left
            // null.
            Category_Sales_for_1997 category_Sales_for_1997 = new Category_Sales_for_1997();
            category_Sales_for_1997.CategoryName = categoryName;
            return category_Sales_for_1997;
        }
        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String CategoryName
        {
            get
            {
                return _CategoryName;
            }
            set
            {
                ReportPropertyChanging("CategoryName");
                // With CategoryName as the whole key, two instances with the same name are treated
                // as the same entity by the context.
                _CategoryName = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("CategoryName");
            }
        }
        private global::System.String _CategoryName;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.Nullable<global::System.Decimal> CategorySales
        {
            get
            {
                return _CategorySales;
            }
            set
            {
                ReportPropertyChanging("CategorySales");
                // A null CategorySales is allowed and distinct from zero, so callers summing
                // values must handle null explicitly.
                _CategorySales = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("CategorySales");
            }
        }
        /// <summary>
        /// Backing field for CategorySales, defaulting to null on a new instance.
        /// </summary>
        private global::System.Nullable<global::System.Decimal> _CategorySales;
    
        #endregion
    
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="northwndModel", Name="Customer_and_Suppliers_by_City")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class Customer_and_Suppliers_by_City : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new Customer_and_Suppliers_by_City object.
        /// </summary>
        /// <param name="companyName">Initial value of the CompanyName property.</param>
        /// <param name="relationship">Initial value of the Relationship property.</param>
        public static Customer_and_Suppliers_by_City CreateCustomer_and_Suppliers_by_City(global::System.String companyName, global::System.String relationship)
        {
            // The key here is the pair CompanyName and Relationship, so the same company can
            // appear once per Relationship value. Both arguments must be non-null, or the
            // corresponding setter throws.
            Customer_and_Suppliers_by_City customer_and_Suppliers_by_City = new Customer_and_Suppliers_by_City();
            customer_and_Suppliers_by_City.CompanyName = companyName;
            customer_and_Suppliers_by_City.Relationship = relationship;
            return customer_and_Suppliers_by_City;
        }
        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String City
        {
            get
            {
                return _City;
            }
            set
            {
                ReportPropertyChanging("City");
                // City and ContactName accept null because they are outside the key, so an
                // instance built by the factory alone has both unset.
                _City = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("City");
            }
        }
        private global::System.String _City;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String CompanyName
        {
            get
            {
                return _CompanyName;
            }
            set
            {
                ReportPropertyChanging("CompanyName");
                // Non-null key part; changing it after attach is rejected like the other key
                // members.
                _CompanyName = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("CompanyName");
            }
        }
        private global::System.String _CompanyName;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute()]
        [DataMemberAttribute()]
        public global::System.String ContactName
        {
            get
            {
                return _ContactName;
            }
            set
            {
                ReportPropertyChanging("ContactName");
                // The nullable string pattern again: null is stored and reported as a normal
                // change.
                _ContactName = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("ContactName");
            }
        }
        private global::System.String _ContactName;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Relationship
        {
            get
            {
                return _Relationship;
            }
            set
            {
                ReportPropertyChanging("Relationship");
                // The second half of the composite key is validated the same way as CompanyName,
                // so the order in which the factory sets these two does not affect the outcome.
                _Relationship = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Relationship");
            }
        }
        /// <summary>
        /// Backing field for Relationship; like every field in these classes, it is only written
        /// through its setter so that notifications stay paired.
        /// </summary>
        private global::System.String _Relationship;
    
        #endregion
    
    }
    #endregion

}
