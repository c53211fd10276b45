namespace Models
{
    /**
     * 单元练习
     */
    public class UnitInfo
    {
        /**题目类型*/
        public string uClass { get; set; }
    }
}
