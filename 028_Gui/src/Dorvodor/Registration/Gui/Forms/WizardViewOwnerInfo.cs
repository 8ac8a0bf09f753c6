/*
 * An owner-information page made of UserInfoControl fields. It covers country, business name,
 * contact, two address lines, city, state, post code, phone, email with a confirmation, and an
 * extra field, all laid out in its own table. Constants set the length limit for each field.
 */
namespace Dorvodor.Registration.Gui.Forms
{
    internal class WizardViewOwnerInfo : WizardView
    {
        private bool _limitMaxLength;
        private const int CountryDropdownMaxLength = 100;
        private const int BusinessNameMaxLength = 50;
        private const int ContactNameMaxLength = 50;
        private const int AddressMaxLength = 50;
        /// <summary>
        /// The city and administrative-division limit is 150 characters and the country dropdown is
        /// 100; every other field is limited to 50.
        /// </summary>
        private const int City_Or_CountryAdministrativeDivisionMaxLength = 150;
        private const int PostCodeMaxLength = 50;
        private const int PhoneMaxLength = 50;
        private const int EmailMaxLength = 50;
        private const int RowsCount = 2;
        private const int RowSpacesCount = 16;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Inside this class the name btnNext refers to this field, not to the Next button the base
        /// class builds.
        /// </summary>
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Label lbTitle;
        private Controls.UserInfoControl userInfo_Country;
        private Controls.UserInfoControl userInfo_BusinessName;
        private Controls.UserInfoControl userInfo_Contact;
        private Controls.UserInfoControl userInfo_AddressLine1;
        private Controls.UserInfoControl userInfo_AddressLine2;
        private Controls.UserInfoControl userInfo_City;
        private Controls.UserInfoControl userInfo_State;
        private Controls.UserInfoControl userInfo_PostCode;
        private Controls.UserInfoControl userInfo_Phone;
        private Controls.UserInfoControl userInfo_Email;
        private Controls.UserInfoControl userInfo_EmailConfirm;
        private Controls.UserInfoControl userInfo_Extra;
        private System.Windows.Forms.TableLayoutPanel tableLayout;
    }
}
