/*
 * Delegate for node-change events, carrying plain EventArgs with no extra data.
 */
using System;

namespace Advanced.Communication.Service
{
    public delegate void NodeChangedEventHandler(object sender, EventArgs e);
}
