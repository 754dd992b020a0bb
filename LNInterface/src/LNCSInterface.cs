using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Forms;

namespace LNInterface
{
    /// <summary>
    /// 返回
    /// </summary>
    public class LReturn
    {
        /// <summary>
        /// Uniform result returned by LCommon event handlers. Only isOK, returnValue and errorMsg
        /// are required; errorMsgDetail and other are optional.
        /// </summary>
        public LReturn(bool isOK, object returnValue, string errorMsg, string errorMsgDetail = null, object other = null)
        {
            IsOK = isOK;
            ReturnValue = returnValue;
            ErrorMsg = errorMsg;
            // A null detail falls back to the short message, so ErrorMsgDetail is null only when
            // errorMsg is null too.
            ErrorMsgDetail = errorMsgDetail == null ? errorMsg : errorMsgDetail;
            Other = other;
        }

        /// <summary>
        /// When false, ErrorMsg holds the reason and ReturnValue should not be relied on.
        /// </summary>
        public bool IsOK { get; set; }
        public object ReturnValue { get; set; }
        public string ErrorMsg { get; set; }
        public string ErrorMsgDetail { get; set; }
        /// <summary>
        /// Any extra payload beyond ReturnValue. It stays null unless the caller passes one.
        /// </summary>
        public object Other { get; set; }
    }


    /// <summary>
    /// 法律快编环境信息
    /// </summary>
    public class LNContext
    {
        /// <summary>
        /// 法律快编文件根目录
        /// </summary>
        public string RootPathLN { get; set; }
        /// <summary>
        /// 模块根目录
        /// </summary>
        public string RootPathEditor { get; set; }
        /// <summary>
        /// 附件目录
        /// </summary>
        public string RootPathAttach { get; set; }
        /// <summary>
        /// 临时文件目录
        /// </summary>
        public string RootPathTemp { get; set; }
        /// <summary>
        /// 法律快编附加文本
        /// </summary>
        public Dictionary<string, object> LNExtend { get; set; }
    }


    /// <summary>
    /// 所有有关的作者信息
    /// <para>该类型之作者介绍模块工具有关</para>
    /// </summary>
    public interface IAuthor
    {
        /// <summary>
        /// 模块作者
        /// </summary>
        string AuthorName { get; }
        /// <summary>
        /// 作者的邮箱
        /// </summary>
        string Email { get; }
        /// <summary>
        /// 其他信息
        /// </summary>
        Dictionary<string, string> OtherAuthorMsg { get; }
    }


    /// <summary>
    /// 编辑器需要继承的接口
    /// </summary>
    public interface IEditor : IAuthor, IMsg
    {
        //属性
        /// <summary>
        /// 查看界面
        /// <para>该属性查看器使用</para>
        /// </summary>
        Control Viewer { get; }
        /// <summary>
        /// 浏览界面
        /// <para>该属性方案编辑器使用</para>
        /// <para>此界面只能用浏览，不要做其他任何操作</para>
        /// </summary>
        Control Editor { get; }
        /// <summary>
        /// 主体文本
        /// </summary>
        string BodyText { get; set; }
        /// <summary>
        /// 主体文本地址
        /// </summary>
        string BodyPath { get; set; }
        /// <summary>
        /// 是否是查看状态
        /// </summary>
        bool IsView { get; set; }
        /// <summary>
        /// 法律快编相关的上下文，由编辑器提供与设置
        /// <para>模块根据自身需要使用</para>
        /// </summary>
        LNContext LNContext { get; set; }

        /// <summary>
        /// 初始化界面
        /// </summary>
        void Clear();

        //功能

        /// <summary>
        /// 保存操作，实现包括Save As
        /// <para>当需要缓存方法之前，请先缓存数据再保存</para>
        /// </summary>
        /// <param name="filePath">文件路径缓存时赋为null</param>
        /// <returns>返回错误信息</returns>
        string Save(string filePath);

        /// <summary>
        /// 属性
        /// <para>此方法是为所有未知数据类型设计的</para>
        /// <para>优先Get，再Set</para>
        /// </summary>
        Dictionary<string, object> OtherProperties { get; set; }
        /// <summary>
        /// 执行的方法
        /// <para>执行速度需要快，提倡缓存后在执行后续动作</para>
        /// </summary>
        /// <param name="funcName">方法名称</param>
        /// <param name="argu">参数列表</param>
        /// <param name="error">错误信息</param>
        /// <returns>完成的返回值</returns>
        object Execuate(string funcName, object argu, out string error);
        /// <summary>
        /// 共有事件
        /// <para>该事件用与分离控件和具体实现之间的操作</para>
        /// <para>当与窗体绑定时，事件必须最先绑定</para>
        /// </summary>
        event LCommonEventHandler LCommon;
        /// <summary>
        /// 方法名列表
        /// <para>代表Execuate(string funcName, object argu, out string error)的可以方法名</para>
        /// </summary>
        List<string> Functions { get; }
        /// <summary>
        /// 功能权限
        /// <para>表示本模块所实现的功能权限</para>
        /// </summary>
        List<string> Permissions { get; }


        /// <summary>
        /// 扩展参数
        /// <para>此属性用于传递主进程对类初始化的操作后，剩余的对于具体模块操作针对性信息</para>
        /// </summary>
        object Argument { get; set; }
    }
}
