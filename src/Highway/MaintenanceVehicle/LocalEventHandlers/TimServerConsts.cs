/*
 * Holds default icon locations for teams, users and administrators as string constants.
 */
namespace Zalvotia.Highway.MaintenanceVehicle.LocalEventHandlers
{
    /// <summary>
    /// Because these are const, their values are compiled into each caller, so changing one needs
    /// the callers rebuilt.
    /// </summary>
    public class TimServerConsts
    {
        /// <summary>
        /// 默认团队图标
        /// </summary>
        public const string DefaultTeamIcon = "https://cdn.iconhost.example/im/icon/car4.jpg";

        /// <summary>
        /// 默认用户图标
        /// </summary>
        public const string DefaultUserIcon = "https://cdn.iconhost.example/im/icon/car2.jpg";

        /// <summary>  
        /// 默认管理员图标  
        /// </summary>  
        public const string DefaultAdminIcon = "https://cdn.iconhost.example/im/icon/car5.jpg";
    }
}
