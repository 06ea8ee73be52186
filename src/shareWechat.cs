/*
 * Declares the WeChat sharing result codes, message kinds and target scenes as enums with explicit
 * integer values, so each maps to a fixed number.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// Zero means success and each failure has its own negative code, from -1 to -5.
/// </summary>
public enum WXErrCode
{
    WXSuccess           = 0,    /**< 成功    */
    WXErrCodeCommon     = -1,   /**< 普通错误类型    */
    WXErrCodeUserCancel = -2,   /**< 用户点击取消并返回    */
    WXErrCodeSentFail   = -3,   /**< 发送失败    */
    WXErrCodeAuthDeny   = -4,   /**< 授权失败    */
    WXErrCodeUnsupport  = -5,   /**< 微信不支持    */
};


public enum WechatMessageType
{
    WXMESSAGE_TYPE_TEXT         = 0,   /**< 文本类型分享 */
    WXMESSAGE_TYPE_IMG          = 1,   /**< 图片类型分享 */
    WXMESSAGE_TYPE_MUSIC        = 2,   /*  音乐类型分享 */
    WXMESSAGE_TYPE_VIDEO        = 3,   /**< 视频类型分享 */
    WXMESSAGE_TYPE_WEBPAGE      = 4,   /**< 网页类型分享 */
};


public enum WXScene
{
    WXSceneSession    = 0,        /**< 聊天界面    */
    WXSceneTimeline   = 1,        /**< 朋友圈      */
};
