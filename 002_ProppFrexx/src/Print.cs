/*
 * Holds two string helpers: a StringWriter that reports a chosen encoding, and a process-wide pool
 * that hands out one shared instance per distinct string value. Pool buckets are keyed by hash
 * code, and each bucket is a linked list of weak references, so colliding strings coexist and
 * pooled strings can still be garbage-collected. Lookup prunes dead references in the bucket it
 * scans, and Pack prunes all buckets and drops any that end up empty; both run under the same
 * lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using DevExpress.XtraPrinting;

namespace ProppFrexx
{
   /// <summary>
   /// StringWriter always reports UTF-16; overriding Encoding lets XML writers that read
   /// TextWriter.Encoding declare the chosen encoding instead.
   /// </summary>
   internal class StringWriterWithEncoding : StringWriter
   {
      private Encoding encoding;

      public StringWriterWithEncoding(Encoding encoding)
      {
         this.encoding = encoding;
      }

      public override Encoding Encoding
      {
         get { return encoding; }
      }
   }
}

namespace ProppFrexx
{
    public static class StringPool
    {
      /// <summary>
      /// Weak references keep the pool from holding strings alive, so a bucket can contain dead
      /// entries until the next Lookup or Pack clears them.
      /// </summary>
      static readonly Dictionary<int, LinkedList<WeakReference>> _stringPool = new Dictionary<int, LinkedList<WeakReference>>(4096);
      static readonly object _lockThreadSafe = new object();

      public static void Lookup(ref string lookup)
      {
         lookup = Lookup(lookup);
      }

      public static string Lookup(string lookup)
      {
         if(lookup == null)
            return null;

         if (lookup.Length == 0)
            return String.Empty;

         // Kept as the fallback result in case anything inside the lock throws.
         string interned = lookup;
         string result = null;

         try
         {
            lock (_lockThreadSafe)
            {
               int hashCode = lookup.GetHashCode() ;

               LinkedList<WeakReference> list;

               // The hash only selects a bucket; a match still needs full string equality, so
               // colliding values never get mixed up.
               if (_stringPool.TryGetValue(hashCode, out list) && list.Count > 0)
               {
                  LinkedListNode<WeakReference> linkedListNode = list.First;
                  while (linkedListNode != null)
                  {
                     WeakReference refValue = linkedListNode.Value;
                     bool removeListItem = false;
                     if (refValue == null)
                     {
                        removeListItem = true;
                     }
                     else
                     {
                        string item = refValue.Target as string;
                        if (item == null)
                           removeListItem = true;
                        else if(lookup.Equals(item))
                        {
                           result = item;
                           break;
                        }
                     }

                     // remove empty/dead entries
                     if (removeListItem)
                     {
                        LinkedListNode<WeakReference> removeNode = linkedListNode;
                        linkedListNode = linkedListNode.Next;
                        list.Remove(removeNode);
                     }
                     else
                     {
                        linkedListNode = linkedListNode.Next;
                     }
                  }
               }

               // On a miss the caller's own instance becomes the pooled copy; AddFirst puts it at
               // the front of the bucket, so repeat lookups find it early.
               if (result == null)
               {
                  // create a new entry
                  result = interned;
                  if (list == null)
                  {
                     list = new LinkedList<WeakReference>();
                     _stringPool.Add(hashCode, list);
                  }
                  list.AddFirst(new WeakReference(result));
               }

               Monitor.PulseAll(_lockThreadSafe);
            }
         }
         catch (Exception e)
         {
            GC.KeepAlive(e);
            // On failure the input comes back unpooled, so callers always get an equal string.
            result = interned;
         }

         return result;
      }

      public static void Pack()
      {
         try
         {
            lock (_lockThreadSafe)
            {
               if (_stringPool.Count == 0)
                  return;

               // Delete empty intern's strings
               List<int> removeList = new List<int>(_stringPool.Count / 4 + 1);
               foreach (KeyValuePair<int, LinkedList<WeakReference>> pair in _stringPool)
               {
                  LinkedList<WeakReference> list = pair.Value;
                  PackList(list);
                  // Buckets emptied by pruning are only collected here and removed after the loop,
                  // because a Dictionary cannot be modified while it is being enumerated.
                  if (list.Count == 0)
                     removeList.Add(pair.Key);
               }

               foreach (int key in removeList)
               {
                  _stringPool.Remove(key);
               }

               Monitor.PulseAll(_lockThreadSafe);
            }
         }
         catch(Exception e)
         {
            GC.KeepAlive(e);
         }
      }

      /// <summary>
      /// Delete empty intern's strings
      /// </summary>
      /// <param name="list"></param>
      private static void PackList(LinkedList<WeakReference> list)
      {
         // The next node is taken before the current one is removed, so the walk continues after a
         // deletion.
         if (list.Count > 0)
         {
            LinkedListNode<WeakReference> node = list.First;
            while (node != null)
            {
               WeakReference value = node.Value;
               bool removeItem = false;
               if (value == null)
                  removeItem = true;
               else if (value.Target == null)
                  removeItem = true;

               // remove empty/dead entries
               if (removeItem)
               {
                  LinkedListNode<WeakReference> removeNode = node;
                  node = node.Next;
                  list.Remove(removeNode);
               }
               else
               {
                  node = node.Next;
               }
            }
         }
      }
   }
}
