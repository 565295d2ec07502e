/*
 * Settings menu entry that carries only the title to display.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class MenuSettingItem
    {
        public string Title { get; set; }
    }
}
