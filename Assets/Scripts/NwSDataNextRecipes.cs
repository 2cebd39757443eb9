/// <summary>
/// 次の合成レシピ一覧データ
/// </summary>
public class NwSDataNextRecipes
{
	public NwSDataNextRecipe[] enhancements;	// 強化合成レシピ配列
	public NwSDataNextRecipe[] evolutions;		// 進化合成レシピ配列
	/// <summary>
	/// Both lists are handled the same way. A missing key and an empty list each leave the field
	/// null, so callers must check for null rather than for Length == 0.
	/// </summary>
	public NwSDataNextRecipes(System.Collections.Hashtable data)
	{
		if (data.ContainsKey("enhancements")){
			// If the value is not an ArrayList, the "as" cast yields null and reading Count on the
			// next line throws.
			System.Collections.ArrayList enhancements_data_list = data["enhancements"] as System.Collections.ArrayList;
			int enh_num = enhancements_data_list.Count;
			if (enh_num > 0) {
				enhancements = new NwSDataNextRecipe[enh_num];
				for (int i = 0; i < enh_num; i++) {
					// Entries keep the server's order. Each one is parsed by the NwSDataNextRecipe
					// constructor, which throws if any of its required keys is missing.
					enhancements[i] = new NwSDataNextRecipe(enhancements_data_list[i] as System.Collections.Hashtable);
				}
			}
			else {
				enhancements = null;
			}
		}
		else {
			enhancements = null;
		}

		if (data.ContainsKey("evolutions")){
			System.Collections.ArrayList evolutions_data_list = data["evolutions"] as System.Collections.ArrayList;
			int evo_num = evolutions_data_list.Count;
			if (evo_num > 0) {
				evolutions = new NwSDataNextRecipe[evo_num];
				for (int i = 0; i < evo_num; i++) {
					evolutions[i] = new NwSDataNextRecipe(evolutions_data_list[i] as System.Collections.Hashtable);
				}
			}
			else
			{
				evolutions = null;
			}
		}
		else
		{
			evolutions = null;
		}
	}
}
