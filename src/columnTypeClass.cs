using Microsoft.Office.Interop.Excel;
namespace dalvinor
{
    public class columnTypeClass
    {
        /// <summary>
        /// 列英文名
        /// </summary>
        public string engname = null;
        /// <summary>
        /// 列中文名
        /// </summary>
        public string chnname = null;
        /// <summary>
        /// 列字符长度
        /// </summary>
        public string length = null;
        /// <summary>
        /// 列类型
        /// </summary>
        public string type = null;
        /// <summary>
        /// 是否唯一
        /// </summary>
        public bool isunique = false;
        /// <summary>
        /// 是否可以为空
        /// </summary>
        public bool nullable = false;
        /// <summary>
        /// 是否索引
        /// </summary>
        public string suoyin = null;
        /// <summary>
        /// 默认值
        /// </summary>
        public string defaultvalue = null;
        /// <summary>
        /// 关联表
        /// </summary>
        public string guanlian = "";
        /// <summary>
        /// 关联表获取的列
        /// </summary>
        public string associationtable = "";
        /// <summary>
        /// 关联表获取值
        /// </summary>
        public string associationcolumn = "";
        /// <summary>
        /// 表名
        /// </summary>
        public string tabelname = "";
    }
}
