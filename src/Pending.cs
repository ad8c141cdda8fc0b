// Bare declarations of the game's own component classes that later issues fill; each issue
// that fills a class removes it from here.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SocketController : MonoBehaviour
{
    public static SocketController instance;
    public void SendChatMessage(string receiverId, string s1, string s2, string emojiName) { }
}

