/*
 * Plain record for one SysUser row, built by SysUserService.
 */
namespace Models
{
    /**
     * 考生
     */
    public class SysUser
    {
        public string userNo { get; set; }
        public string userName { get; set; }
        public string userClass { get; set; }
        public string userSex { get; set; }
    }
}
