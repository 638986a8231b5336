/*
 * Exposes a password string and an eight-byte salt as mutable static fields.
 */
using System;

class PasswordAndSalt
{
        public static String Password = @"YOUR_CACHE_PASSWORD";
        public static byte[] Salt = new byte[] { 0, 0, 0, 0, 0, 0, 0, 0 };
}
