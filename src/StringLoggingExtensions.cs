/*
 * Wraps a string in Unity rich-text tags for colour, size, bold or italics. Each method returns a
 * new string, and the tags nest, so calls can be chained. For example, "Hit".Bold().Sized(48)
 * gives "<size=48><b>Hit</b></size>".
 */
using UnityEngine;

public static class StringLoggingExtensions
{
    /// <summary>
    /// Changes the color of the input string
    /// </summary>
    /// <example>message.Colored(Colors.Red)</example>
    /// <param name="message">Input string</param>
    /// <param name="color">Requested color for the output string</param>
    /// <returns>Formatted string, supported by Unity RichText</returns>
    public static string Colored(this string message, Colors color)
    {
        // The tag receives the text of color.ToString() unchanged. The message is not escaped, so
        // any tags inside it stay active.
        return string.Format("<color={0}>{1}</color>", color.ToString(), message);
    }

    /// <summary>
    /// Changes the color of the input string
    /// </summary>
    /// <param name="message">Input string</param>
    /// <param name="colorCode">Requested color for the output string</param>
    /// <returns>Formatted string, supported by Unity RichText</returns>
    public static string Colored(this string message, string colorCode)
    {
        // colorCode is inserted unchecked, so "#ff0000ff" yields "<color=#ff0000ff>msg</color>"
        // and a name like "red" yields "<color=red>msg</color>".
        return string.Format("<color={0}>{1}</color>", colorCode, message);
    }


    /// <summary>
    /// Changes the size of the input string
    /// </summary>
    /// <example>"Size".Sized(48)</example>
    /// <param name="message">Input string</param>
    /// <param name="size">Requested size</param>
    /// <returns>Formatted string, supported by Unity RichText</returns>
    public static string Sized(this string message, int size)
    {
        // The size is written as a plain integer, so "Size".Sized(48) gives
        // "<size=48>Size</size>".
        return string.Format("<size={0}>{1}</size>", size, message);
    }

    /// <summary>
    /// Makes the input string bold
    /// </summary>
    /// <example>message.Bold()</example>
    /// <param name="message">Input string</param>
    /// <returns>Formatted string, supported by Unity RichText</returns>
    public static string Bold(this string message)
    {
        // The outer call's tags close last, so message.Bold().Italics() gives
        // "<i><b>message</b></i>".
        return string.Format("<b>{0}</b>", message);
    }

    /// <summary>
    /// Makes the input string italics
    /// </summary>
    /// <example>message.Italics()</example>
    /// <param name="message">Input string</param>
    /// <returns>Formatted string, supported by Unity RichText</returns>
    public static string Italics(this string message)
    {
        // Nothing inside the message is escaped, so a stray "</i>" in it closes the tag early.
        return string.Format("<i>{0}</i>", message);
    }
}
