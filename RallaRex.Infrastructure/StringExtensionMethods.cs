/*
 * Drops every character that is not a Unicode letter, digit or listed extra, keeping order: "a-b
 * c!" with '-' gives "a-bc".
 */
using System;
using System.Linq;

namespace RallaRex.Infrastructure
{
    public static class StringExtensionMethods
    {
        public static string ToAlphaNumeric(this string self, params char[] allowedCharacters)
        {
            return new string(Array.FindAll(self.ToCharArray(), character => char.IsLetterOrDigit(character) || allowedCharacters.Contains(character)));
        }
    }
}
