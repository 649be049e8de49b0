/*
 * Signature of a message hook: the message name and its LPC parameter value.
 */
using Logic.LPC;

public delegate void MsgHook(string cmd, LPCValue para);
