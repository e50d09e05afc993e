/*
 * Pairs a cached file's id with the path joined onto the cache folder.
 */
using Domain.Entities;

namespace Domain.Entities
{
  public struct CacheRecord
  {
    
    public string Id { get; set; }

    public string Destination { get; set; }
  }
}
