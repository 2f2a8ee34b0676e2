using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

/// <summary>
/// The game's own settings store, apart from PlayerPrefs, kept in a file under persistentDataPath.
/// The setters change only the values in memory; Save writes them to the file.
/// </summary>
public class CyveviaPrefs
{
	static Dictionary<string, string> valores;
	static string arquivoLido;

	/// <summary>
	/// The file is read again when persistentDataPath points somewhere else.
	/// </summary>
	static Dictionary<string, string> Valores()
	{
		string arquivo = Application.persistentDataPath + "/cyveviaprefs.cfg";
		if (arquivo != arquivoLido)
		{
			arquivoLido = arquivo;
			valores = new Dictionary<string, string>();
			if (File.Exists(arquivo))
			{
				foreach (string linha in File.ReadAllLines(arquivo))
				{
					int igual = linha.IndexOf('=');
					if (igual > 0)
					{
						valores[linha.Substring(0, igual)] = linha.Substring(igual + 1);
					}
				}
			}
		}
		return valores;
	}

	public static string GetString(string chave, string padrao)
	{
		string valor;
		return Valores().TryGetValue(chave, out valor) ? valor : padrao;
	}

	public static int GetInt(string chave, int padrao)
	{
		int valor;
		return int.TryParse(GetString(chave, ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out valor) ? valor : padrao;
	}

	public static void SetString(string chave, string valor)
	{
		Valores()[chave] = valor;
	}

	public static void SetInt(string chave, int valor)
	{
		SetString(chave, valor.ToString(CultureInfo.InvariantCulture));
	}

	public static void SetFloat(string chave, float valor)
	{
		SetString(chave, valor.ToString(CultureInfo.InvariantCulture));
	}

	public static void Save()
	{
		List<string> linhas = new List<string>();
		foreach (KeyValuePair<string, string> par in Valores())
		{
			linhas.Add(par.Key + "=" + par.Value);
		}
		File.WriteAllLines(arquivoLido, linhas);
	}

	public static void SaveNow()
	{
		Save();
	}

	public static void DeleteAll()
	{
		Valores().Clear();
		Save();
	}
}
