using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Drawing;

namespace LNInterface
{
    /// <summary>
    /// 属性信息的接口定义
    /// <para>EXTools会根据该接口设置editors.xml信息</para>
    /// </summary>
    public interface IMsg
    {
        /// <summary>
        /// 必须填写
        /// <para>模块的名称</para>
        /// <para>该属性和具体代码实现的属性MEF中掌控</para>
        /// </summary>
        string Name { get; }
        /// <summary>
        /// 查找模块的类别的名称
        /// <para>此处用于工具中直接用类名字符串查找</para>
        /// <para>该属性和具体代码实现的属性MEF中掌控</para>
        /// </summary>
        string ExportName { get; }
        /// <summary>
        /// 法律模块后缀
        /// <para>模块将识别此后缀，识别此后缀的文件后，模块将载入此模块</para>
        /// </summary>
        string Suffix { get; }
        /// <summary>
        /// 模块的版本
        /// </summary>
        string Version { get; }
        /// <summary>
        /// 模块可以使用版本的最低版本
        /// <para>注意书写</para>
        /// </summary>
        string Version_LN_Lowest { get; }
        /// <summary>
        /// 开发者版本
        /// <para>false为开源版本，true是官方版本</para>
        /// </summary>
        bool IsOffical { get; }
        /// <summary>
        /// 不为空时启动该代码的本化配置
        /// <para>编号参照NationalISOCode</para>
        /// <para>ISO 639-2</para>
        /// <para>EXTools打开模块前比对该值</para>
        /// </summary>
        string OfficalCode { get; }
        /// <summary>
        /// 描述
        /// </summary>
        string Description { get; }
        /// <summary>
        /// 其他数据
        /// </summary>
        Dictionary<string, string> OtherMsg { get; }
        /// <summary>
        /// Logo
        /// </summary>
        Image Logo { get; }
    }
}
