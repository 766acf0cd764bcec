/*
 * Runs SQL text against a data source chosen at construction. The text is lexed and parsed into an
 * ANTLR tree. The tree's FROM, WHERE, GROUP, HAVING, SELECT and ORDER subtrees are then applied in
 * that order to a Relation. Each optional clause either transforms the relation or passes it
 * through unchanged when its subtree is null. Lexer and parser errors surface as SQLException.
 */
using antlr;
using antlr.collections;
using System;
using System.IO;
using Parser.Relative;
using Parser.Source;
using Source.Provider;
using Parser.Util;

using Tree = antlr.collections.AST;
using Parser.Walker;

namespace Parser
{
    public class Engine
    {
        /// <summary>
        /// Set once by a constructor and shared by every later Query call.
        /// </summary>
        DataSource source;

        public Engine(int sourceID)
        {
            // Non-negative IDs go to DefaultSource and -1 selects the realtime source. Any lower
            // value, for example -2, throws SQLException with code 3.
            if (sourceID >= 0)
                source = new DefaultSource(sourceID);
            else if (sourceID == -1)
                source = new RealtimeSource();
            else
                throw new SQLException("no such data source", 3);
        }

        public Engine(string xml)
        {
            // The string is handed to FileSource as is; no other source kind is possible through
            // this constructor.
            source = new FileSource(xml);
        }

        private static Relation selectWalker(Relation r, Tree root)
        {
            Tree select= TreeTailor.getSubTree(root, SqlLexer.SELECT);
            return r.select(select);
        }

        private static Relation whereWalker(Relation r, Tree tree)
        {
            Tree where = TreeTailor.getSubTree(tree, SqlLexer.WHERE);
            if (where != null)
                return r.where(where);
            else
                return r;
        }

        private static Relation groupWalker(Relation r, Tree tree)
        {
            Tree group = TreeTailor.getSubTree(tree, SqlLexer.GROUP);

            if (group != null)
                return r.groupby(group);
            else
                return r;
        }

        private static Relation havingWalker(Relation r, Tree tree)
        {
            Tree having = TreeTailor.getSubTree(tree, SqlLexer.HAVING);
            if (having != null)
                return r.having(having);
            else
                return r;
        }

        private static Relation fromWalker(DataSource source, Tree tree)
        {
            Tree from = TreeTailor.getSubTree(tree, SqlLexer.FROM);
            return Relation.from(source, from);
        }

        //-1:unknown, 0:priority to right, 1:prority to left
        private static int getOrderType(Tree tree)
        {
            Tree order = TreeTailor.getSubTree(tree, SqlLexer.ORDER);
            Tree tn;
            try
            {
                // Only called when ORDER exists, so a missing first child is what throws here,
                // giving -1.
                tn = order.getFirstChild();
                // An INT as the first ORDER item returns 0 without looking at the SELECT list.
                if (tn.Type == SqlLexer.INT)
                    return 0;
            }catch(Exception)
            {
                return -1;
            }
            Tree selectNode = TreeTailor.getSubTree(tree, SqlLexer.SELECT);
            Tree colNode;
            try
            {
                colNode = selectNode.getFirstChild();
                int type = colNode.Type;
                // Otherwise the SELECT list decides: a DISTINCT first child gives 0, any other
                // child gives 1, and a missing one gives -1.
                if (type == SqlLexer.DISTINCT)
                    return 0;
                else
                    return 1;
            }catch(Exception)
            {
                return -1;
            }

        }

        private static Relation orderWalker(Relation ro,Relation rs, Tree tree)
        {
            Tree order = TreeTailor.getSubTree(tree, SqlLexer.ORDER);
            if (order != null)
            {
                // Case 0 orders the projected relation alone, while case 1 also passes ro, the
                // relation before SELECT. An unknown type (-1) throws.
                int type = getOrderType(tree);
                switch(type)
                {
                    case 0:
                        //order by priority to right
                        return rs.orderby(order);
                    case 1:
                        //order by priority to left
                        return rs.orderby(order, ro);
                    default:
                        throw new SQLException("Unknow order by type");


                }
            }
            else
            {
                return rs;
            }
        }


        private static Relation execute(DataSource source, String sql)
        {
            try
            {
                TextReader input = new StringReader(sql);
                SqlLexer lexer = new SqlLexer(input);
                SqlParser parser = new SqlParser(lexer);
                // start_rule must run before getAST, since the tree is built while parsing.
                parser.start_rule();
                Tree tree = parser.getAST();
                Relation rs = fromWalker(source, tree);
                rs = whereWalker(rs, tree);
                rs = groupWalker(rs, tree);
                rs = havingWalker(rs, tree);
                // rs is kept alongside r so ORDER can still reach the relation as it was before
                // projection.
                Relation r = selectWalker(rs, tree);

                r=orderWalker(rs,r, tree);
                return r;
            }
            catch(SQLException)
            {
                // Rethrown unchanged so the catch-all below does not replace it with a
                // message-less SQLException.
                throw;
            }
            catch (TokenStreamException e)
            {
                throw new SQLException(e.Message);
            }
            catch (RecognitionException e)
            {
                throw new SQLException(e.Message);
            }
            catch (Exception)
            {
                // Any other failure becomes a SQLException without the original message.
                throw new SQLException();
            }
        }

        public IResultSet Query(String sql)
        {
            // Each call parses and evaluates the SQL afresh; nothing is cached between queries.
            return execute(source, sql).getResultSet();
        }
    }
}
