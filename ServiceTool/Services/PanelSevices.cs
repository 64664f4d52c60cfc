/*
 * Declares one instance method, StartPanelConversation, taking no arguments and returning nothing.
 */
using ServiceTool.TransferObjects;
using ServiceTool.Controls;

namespace ServiceTool.Services
{
    public class PanelSevices
    {
        public void StartPanelConversation()
        {
        }
    }
}
