/*
 * Holds a file entry with an id, a title and a URL.
 */
using System;

namespace at.pelvenix.pharao.web20.Repository.Data
{
	public class PublicFile
	{
		public Guid Id { get; set; }
		public string Title { get; set; }
		public string Url { get; set; }
	}
}
