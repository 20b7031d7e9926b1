/*
 * Only holds the serialized list of sign-in entries; nothing indexes it.
 */
using System.Collections.Generic;

namespace ZendaRa.StrategyGameKit
{
    [System.Serializable]
    public class SignInConfig
    {
        public List<SignInData> signInList;
    }
}
