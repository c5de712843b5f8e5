/*
 * Keeps one multicast delegate per EventMsgID: AddListener chains each new handler onto it, and
 * DispatchMsg invokes them in the order they were added, all receiving the same argument array.
 * There is no removal, so a handler stays registered for the life of the manager.
 */
using System;
using System.Collections.Generic;

namespace ZALTANO.Message
{
    /// <summary>
    /// 消息中心，一个消息可以有多个监听
    /// </summary>
    public class MessageManager : NormalSingleton<MessageManager>
    {
        private readonly Dictionary<EventMsgID, Action<object[]>> listeners = new Dictionary<EventMsgID, Action<object[]>>();

        public void AddListener(EventMsgID id, Action<object[]> action)
        {
            if (listeners.ContainsKey(id))
            {
                // Adding the same method twice makes it run twice per dispatch.
                listeners[id] += action;
            }
            else
            {
                listeners.Add(id, action);
            }
        }

        public void DispatchMsg(EventMsgID id, params object[] args)
        {
            Action<object[]> action;
            // A message with no listener is dropped silently, which is why UIManager shows a view
            // before dispatching to it.
            if (listeners.TryGetValue(id, out action))
            {
                action?.Invoke(args);
            }
        }
    }
}

namespace ZALTANO.Message.Payload.Common
{
    /// <summary>
    /// 挂机异常类型
    /// </summary>
    public enum HiddenErrorType
    {
        /// <summary>
        /// The member count sets which statuses GameViewTool.CheckUserStatus treats as these
        /// errors, and status minus 1 selects the member, so order and count matter.
        /// </summary>
        GMRecode,
        RankResetError,
        LeftOutGame,
        WeChatChangeApp,
    }
}
