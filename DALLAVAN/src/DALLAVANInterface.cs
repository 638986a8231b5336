using System;
using System.Runtime.InteropServices;
using DALLAVAN.Util;

namespace DALLAVAN
{
    /// <summary>
    /// COM-visible with a fixed GUID and an IUnknown layout, so clients bind to members by their
    /// position. Reordering, inserting or removing members, or changing the GUID, breaks existing
    /// callers. SetMultiSourceFile takes one comma-separated string of full paths.
    /// SetComplianceMode takes a plain int, so COM clients need no enum type.
    /// </summary>
    [ComVisible(true)]
    [Guid("3DC60030-DCC9-4600-90CA-3C957E17EF40")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface DALLAVANInterface
    {
        /// <summary>
        /// 创建转换PDF对象
        /// </summary>
        [DispId(1)]
        bool InitLicense();

        /// <summary>
        /// 设置源文件，SetSourceFile与SetMultiSourceFile两者使用频率谁高，项目就提供哪一个。
        /// </summary>
        /// <param name="sourceFile">源文件</param>
        [DispId(2)]
        bool SetSourceFile(string sourceFile);

        /// <summary>
        /// 执行转换成PDF动作
        /// </summary>
        /// <param name="outputFile">转换后的PDF文件</param>
        /// <param name="isReadonly">设置生成PDF文件是否只读的方式</param>
        /// <param name="removeWordComments">删除word 批注 </param>
        [DispId(3)]
        bool Transform(string outputFile, bool isReadonly = false, bool removeWordComments = false);

        /// <summary>
        /// 转换过程中异常编码
        /// </summary>
        [DispId(4)]
        int GetErrorCode();

        /// <summary>
        /// 转换过程中异常编码的描述
        /// </summary>
        [DispId(5)]
        string GetErrorDescription();

        /// <summary>
        /// 设置PDF分辨率
        /// </summary>
        /// <param name="value">分辨率(默认100)</param>
        [DispId(6)]
        void SetPDFResolution(int value);

        /// <summary>
        /// 设置JPG质量
        /// </summary>
        /// <param name="value">等级(默认90)</param>
        [DispId(7)]
        void SetJPEGQuality(int value);

        /// <summary>
        /// 中断转制过程
        /// </summary>
        [DispId(8)]
        void Abort();

        /// <summary>
        /// 是否处理修订过的内容
        /// </summary>
        /// <param name="value">true:不带修订状态，false:带修订状态(默认true)</param>
        [DispId(9)]
        void SetAcceptAllRevisions(bool value);

        /// <summary>
        /// 设置多个源文件，SetSourceFile与SetMultiSourceFile两者使用频率谁高，项目就提供哪一个。
        /// </summary>
        /// <param name="sourceFile">带有多个,号分隔文件全路径字符串</param>
        [DispId(10)]
        bool SetMultiSourceFile(string sourceFile);

        /// <summary>
        /// 设置转换后PDF文件的标准化模式目前此方法只有设置授权时可以生效
        /// </summary>
        /// <param name="value">0:普通文件本身模式,1:自定义规范PDFA-2b,2:自定义规范PDFA-1a)</param>
        [DispId(11)]
        void SetComplianceMode(int value);
    }
}
