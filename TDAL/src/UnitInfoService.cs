/*
 * Reads the unit list in unitinfo.xml, either into the UnitInfo table or as UnitInfo objects.
 */
using System.Collections.Generic;
using System.Data;
using Models;

namespace TDAL
{
    /**
     * 单元练习表
     */
    public class UnitInfoService
    {
        public int Xml2Data()
        {
            // INSERT OR IGNORE skips rows whose key already exists, so a repeated load leaves
            // stored rows unchanged.
            return DbHelper.Xml2Table("unitinfo.xml",
                "INSERT OR IGNORE INTO UnitInfo (unitNo, unitName, uClass) VALUES (@p0, @p1, @p2)", "unitNo", "unitName", "uClass");
        }

        /** unitinfo.xml 中的单元列表 */
        public List<UnitInfo> GetUnitXmlList()
        {
            List<UnitInfo> list = new List<UnitInfo>();
            foreach (DataRow dr in DbHelper.ReadXml("unitinfo.xml").Rows)
            {
                // Only uClass is copied; unitNo and unitName stay unset.
                list.Add(new UnitInfo() { uClass = dr["uClass"].ToString() });
            }
            return list;
        }
    }
}
