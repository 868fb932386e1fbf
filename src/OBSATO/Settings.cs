/*
 * Holds the add-in's user settings, with defaults set by the constructor. EmailIdentifier and
 * EntityIdentifier are parallel lists that Search.EmailEntityType reads by position.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Application = Microsoft.Office.Interop.Outlook.Application;
using Exception = System.Exception;

namespace OutlookAddin2.OBSATO
{
    public class Settings
    {
        public string FormLayout { get; set; }
        public string WelvarelCrmPath { get; set; }
        public string[] ColumnLayout1 { get; set; }
        public string[] EmailIdentifier1 { get; set; }
        public string[] EntityIdentifier1 { get; set; }
        public List<string> ColumnLayout { get; set; }
        public List<string> EmailIdentifier { get; set; }
        public List<string> EntityIdentifier { get; set; }
        public bool CopyBodyToIncidentDescription { get; set; }
        public bool OpenNewIncidentInWelvarelCrm { get; set; }
        public string[] MoveToFolder { get; set; }
        public int DropDownRelateToIndex { get; set; }
        public int IncidentStatus { get; set; }
        public int IncidentPriority { get; set; }

        public Settings()
        {
            // Only MoveToFolder gets storage here, as three null slots; the List and the other
            // array properties stay null until assigned.
            MoveToFolder = new string[3];
            WelvarelCrmPath = string.Empty;
            OpenNewIncidentInWelvarelCrm = true;
            CopyBodyToIncidentDescription = true;
            DropDownRelateToIndex = 0;
            IncidentStatus = 0;
            IncidentPriority = 0;
        }
    }
}
