using System;
using System.IO;
using System.Collections.Generic;
using ZenlaLor.MMD;

namespace LorreLix.controls
{
	/// <summary>
	/// LorreLix.cs の機能の一つの、モトネタを使ったカスタムカラーパレットの機能を受け持つ。
	/// </summary>
	public class ListLoader
	{
		public const char SEP = '\t';
		
		private string sDatPath = null;
		private List<MMDColor> ls = null;

		public ListLoader(string sPath)
		{
			sDatPath = sPath;
			ls = new List<MMDColor>();
			readall();
		}	// ListLoader

		private void readall()
		{
			if (!File.Exists(sDatPath))
			{ 
				return;
			}
			using (StreamReader sr = new StreamReader(sDatPath))
			{
				string line = null;
				while ((line = sr.ReadLine()) != null)
				{
					if (String.IsNullOrEmpty(line))
					{
						continue;
					}
					string[] param = line.Split(SEP);
					// Lines with fewer than eight tab-separated fields are skipped, and any fields
					// after the eighth are ignored.
					if (param == null || param.Length < 8)
					{
						continue;
					}
					MMDColor mc = new MMDColor();
					int index = 0;
					mc.name = param[index++];
					// A line with an unparsable number is skipped, and the lines after it are still read.
					if(!double.TryParse(param[index++], out mc.diffuse.r)){
					   continue;
					}
					if(!double.TryParse(param[index++], out mc.diffuse.g)){
					   continue;
					}
					if(!double.TryParse(param[index++], out mc.diffuse.b)){
					   continue;
					}
					if(!double.TryParse(param[index++], out mc.ambient.r)){
					   continue;
					}
					if(!double.TryParse(param[index++], out mc.ambient.g)){
					   continue;
					}
					if(!double.TryParse(param[index++], out mc.ambient.b)){
					   continue;
					}
					mc.comment = param[index++];
					ls.Add(mc);
				}
			}
		}	// readall
		
		public void store(string sPath)
		{
			// A path that does not exist yet falls back to the load path, so store cannot create a
			// new file elsewhere.
			if (String.IsNullOrEmpty(sPath) || !File.Exists(sPath))
			{ 
				sPath = sDatPath;
			}
			using (StreamWriter sw = new StreamWriter(sPath))
			{
				foreach (MMDColor mc in ls)
				{
					// Numbers are written with the current culture, as TryParse reads them; a tab
					// inside a name or comment would shift the fields on reload.
					sw.WriteLine(
						mc.name + SEP +
						mc.diffuse.r + SEP +
						mc.diffuse.g + SEP +
						mc.diffuse.b + SEP +
						mc.ambient.r + SEP +
						mc.ambient.g + SEP +
						mc.ambient.b + SEP +
						mc.comment
					);
				}
			}
		}	// store
		public void add(MMDColor mc)
		{
			ls.Add(mc);
		}
		public void insert(int i,MMDColor mc)
		{
			ls.Insert(i,mc);
		}
		public void remove(int i)
		{
			// Removes by reference, which is the item at i because List.Remove takes the first
			// matching reference.
			ls.Remove(ls[i]);
		}
		public void move(int i,int dir)
		{
			MMDColor tmp = ls[i];
			// The original is removed before the clone goes in at i+dir, so the item moves one
			// place either way; the clone replaces the original object in the list.
			ls.Remove(tmp);
			ls.Insert(i+dir,(MMDColor)tmp.Clone());
		}
		
		public int count
		{
			get{ return ls.Count; }
		}	// count
		public MMDColor this[int i]
		{
			get { return ls[i]; }
		}	// getAt
	}	// ListLoader
}
