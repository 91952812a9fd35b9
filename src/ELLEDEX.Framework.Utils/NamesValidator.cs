using System;
using System.Globalization;
using System.Linq;

namespace ELLEDEX.Framework.Utils
{
	public class NamesValidator
	{
		/// <summary>
		/// Matched by IsReservedWord, ignoring case.
		/// </summary>
		public static string[] reservedWords;

		static NamesValidator()
		{
			NamesValidator.reservedWords = new string[] { "ABORT", "ACCEPT", "ADD", "ADMIN", "ADMINISTER", "AFTER", "ALIAS", "ALL", "ALLOCATE", "ALLOW", "ALTER", "ANALYZE", "AND", "ANY", "ARCHIVE", "ARCHIVELOG", "ARRAY", "ARRAYLEN", "AS", "ASC", "ASSERT", "ASSIGN", "AT", "AUDIT", "AUTHORIZATION", "AUTO", "AUTOEXTEND", "AUTOMATIC", "AVG", "BACKUP", "BASE_TABLE", "BECOME", "BEFORE", "BEGIN", "BEGINTIME", "BEGINTIME_ID", "BETWEEN", "BIN", "BINARY", "BITMAP", "BLOB", "BLOCK", "BLOCKSIZE", "BODY", "BOTH", "BOUND", "BUFFER_POOL", "BULK", "BY", "BYTE" };
		}

		public NamesValidator()
		{
		}

		/// <summary>
		/// Returns a well named field.
		/// It is typically used in stored procedures and fields because they can't contain spaces and since they are dynamically created they perform a database probe.
		/// A well named field can't contain spaces. If the string starts with a number it prefixes I.
		/// </summary>
		/// <param name="field">The field name.</param>
		public static string CorrectField(string field)
		{
			string result = string.Empty;
			field = field.Trim();
			int validCharacters = 0;
			int i = 0;
			while (i < field.Length)
			{
				if (IsValidCharacter(field[i]))
				{
					// validCharacters counts kept characters, so only the first kept one can get
					// the prefix. For example, "-5a" gives "I5a".
					if (validCharacters == 0)
					{
						if (IsNumericCharacter(field[i]))
						{
							result = string.Concat(result, "I", field[i].ToString());
						}
						else
						{
							result = string.Concat(result, field[i].ToString());
						}
					}
					if (validCharacters > 0)
					{
						result = string.Concat(result, field[i].ToString());
					}
					validCharacters++;
				}
				i++;
			}
			if (result.Length == 0)
			{
				return string.Empty;
			}
			return result;
		}

		/// <summary>
		/// Returns a well named field which is limited to the name constraints in Oracle databases.
		/// It is typically used in stored procedures and fields because they can't contain spaces and since they are dynamically created they perform a database probe.
		/// A well named field can't contain spaces. If the string starts with a number it prefixes I.
		/// </summary>
		/// <param name="field">The field name.</param>
		/// <param name="maxLength">The maximum length.</param>
		public static string CorrectField(string field, int maxLength)
		{
			// When cleaning changed the length, the cleaned text is passed through once more.
			// Cleaning leaves an already cleaned name unchanged, so the second pass reaches the
			// truncation. The "I" prefix counts toward maxLength. For example, "2nd name!" with 5
			// gives "I2ndn".
			if (maxLength < 1)
			{
				return string.Empty;
			}
			int length = field.Length;
			field = NamesValidator.CorrectField(field);
			if (length != field.Length)
			{
				return NamesValidator.CorrectField(field, maxLength);
			}
			if (field.Length > maxLength)
			{
				field = field.Substring(0, maxLength);
			}
			return field;
		}

		/// <summary>
		/// Returns a well named field similar to CorrectField, but it leaves dots, so it is useful to correct referenced objects.
		/// </summary>
		/// <param name="field">The field name.</param>
		public static string CorrectFieldLeaveDots(string field)
		{
			string result = string.Empty;
			field = field.Trim();
			int validCharacters = 0;
			int i = 0;
			while (i < field.Length)
			{
				// The same as CorrectField but dots are kept, including a leading one. For
				// example, "1.a" gives "I1.a".
				if (IsValidCharacter(field[i], new char[] { '.' }))
				{
					if (validCharacters == 0)
					{
						if (IsNumericCharacter(field[i]))
						{
							result = string.Concat(result, "I", field[i].ToString());
						}
						else
						{
							result = string.Concat(result, field[i].ToString());
						}
					}
					if (validCharacters > 0)
					{
						result = string.Concat(result, field[i].ToString());
					}
					validCharacters++;
				}
				i++;
			}
			if (result.Length == 0)
			{
				return string.Empty;
			}
			return result;
		}

		/// <summary>
		/// Returns a well named field similar to CorrectField, but it leaves spaces.
		/// </summary>
		/// <param name="field">The field name.</param>
		public static string CorrectFieldLeaveSpace(string field)
		{
			string result = string.Empty;
			field = field.Trim();
			int validCharacters = 0;
			int i = 0;
			while (i < field.Length)
			{
				// Inner spaces are kept, including repeated ones. Leading and trailing spaces are
				// removed by Trim.
				if (IsValidCharacter(field[i], new char[] { ' ' }))
				{
					if (validCharacters == 0)
					{
						if (IsNumericCharacter(field[i]))
						{
							result = string.Concat(result, "I", field[i].ToString());
						}
						else
						{
							result = string.Concat(result, field[i].ToString());
						}
					}
					if (validCharacters > 0)
					{
						result = string.Concat(result, field[i].ToString());
					}
					validCharacters++;
				}
				i++;
			}
			if (result.Length == 0)
			{
				return string.Empty;
			}
			return result;
		}

		/// <summary>
		/// ASCII letters only. Accented letters are rejected and so are stripped by the
		/// CorrectField methods.
		/// </summary>
		public static bool IsAlphaCharacter(char c)
		{
			if (c >= 'a' && c <= 'z')
			{
				return true;
			}
			if (c >= 'A')
			{
				return c <= 'Z';
			}
			return false;
		}

		/// <summary>
		/// Empty gives false. Only ASCII digits count, so "-1" and "1.5" give false. A null name
		/// throws.
		/// </summary>
		public static bool IsNumeric(string name)
		{
			if (name.Length == 0)
			{
				return false;
			}
			for (int i = 0; i < name.Length; i++)
			{
				if (!NamesValidator.IsNumericCharacter(name[i]))
				{
					return false;
				}
			}
			return true;
		}

		public static bool IsNumericCharacter(char c)
		{
			if (c >= '0')
			{
				return c <= '9';
			}
			return false;
		}

		public static bool IsReservedWord(string name)
		{
			for (int i = 0; i < NamesValidator.reservedWords.Length; i++)
			{
				// Both sides are lowercased with the current culture, so the match follows the
				// thread's culture.
				if (NamesValidator.reservedWords[i].ToLower(CultureInfo.CurrentCulture) == name.ToLower(CultureInfo.CurrentCulture))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns true if the field is a well written one.
		/// </summary>
		/// <param name="field">The field name.</param>
		public static bool IsValid(string field)
		{
			if (field == null)
			{
				return false;
			}
			if (field.Trim().Length == 0)
			{
				return false;
			}
			if (NamesValidator.IsReservedWord(field))
			{
				return false;
			}
			return field == NamesValidator.CorrectField(field);
		}

		/// <summary>
		/// Returns true if the character is a letter, a digit or an underscore.
		/// </summary>
		/// <param name="c">The character.</param>
		public static bool IsValidCharacter(char c)
		{
			return NamesValidator.IsValidCharacter(c, null);
		}

		public static bool IsValidCharacter(char c, char[] exceptions)
		{
			if (NamesValidator.IsAlphaCharacter(c) || NamesValidator.IsNumericCharacter(c) || c == '_')
			{
				return true;
			}
			if (exceptions != null)
			{
				int i = 0;
				while (i < exceptions.Length)
				{
					// Advances only on a mismatch and returns on the first match.
					if (c != exceptions[i])
					{
						i++;
					}
					else
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Returns true if the field is a well written one.
		/// </summary>
		/// <param name="field">The field name.</param>
		public static bool IsValidCollectionType(string field)
		{
			if (field == null)
			{
				return false;
			}
			if (field.Trim().Length == 0)
			{
				return false;
			}
			// "@" and "$" are removed before the check. Reserved words and dots are accepted.
			field = field.Replace("@", null);
			field = field.Replace("$", null);
			return NamesValidator.IsValidLeaveReservedWordsAndDots(field);
		}

		/// <summary>
		/// Returns true if the field is a well written one. It accepts references to objects such as PARENT.FIELD.
		/// </summary>
		/// <param name="field">The field name.</param>
		public static bool IsValidLeaveDots(string field)
		{
			if (field == null)
			{
				return false;
			}
			if (field.Trim().Length == 0)
			{
				return false;
			}
			if (NamesValidator.IsReservedWord(field))
			{
				return false;
			}
			return field == NamesValidator.CorrectFieldLeaveDots(field);
		}

		/// <summary>
		/// Returns true if the field is a well written one. It accepts references to objects such as PARENT.FIELD.
		/// </summary>
		/// <param name="field">The field name.</param>
		public static bool IsValidLeaveReservedWordsAndDots(string field)
		{
			if (field == null)
			{
				return false;
			}
			if (field.Trim().Length == 0)
			{
				return false;
			}
			return field == NamesValidator.CorrectFieldLeaveDots(field);
		}

		/// <summary>
		/// Returns true if the field is a well written one. It accepts spaces.
		/// </summary>
		/// <param name="field">The field name.</param>
		public static bool IsValidLeaveSpace(string field)
		{
			if (field == null)
			{
				return false;
			}
			if (field.Trim().Length == 0)
			{
				return false;
			}
			if (NamesValidator.IsReservedWord(field))
			{
				return false;
			}
			return field == NamesValidator.CorrectFieldLeaveSpace(field);
		}

		/// <summary>
		/// Returns a datatabase-type name upper first letter.
		/// </summary>
		/// <param name="name">The field name.</param>
		public static string ToPropper(string name)
		{
			// Empty or single-character names are lowercased. For longer names only the first
			// character is uppercased and the rest is left as is. For example, "X" gives "x" and
			// "name" gives "Name". A null name throws.
			if (name.Length <= 1)
			{
				return name.ToLower(CultureInfo.CurrentCulture);
			}
			return string.Concat(name.Substring(0, 1).ToUpper(CultureInfo.CurrentCulture), name.Substring(1));
		}
	}
}
