/*
 * Gives every token kind an explicit integer from 0 to 154 with no gaps. Each group of kinds
 * (special, identifiers, constants, operators, punctuation, conversions, timing, input/output,
 * keywords) fills one contiguous block. A range check on the numeric value can therefore tell a
 * token's group, as long as new members keep their group's block intact.
 */
using System;

namespace LinguagemST.Tokens
{
    /// <summary>
    /// Every value is written out, so existing numbers stay fixed when members are reordered. New
    /// kinds appended after 154 leave every current number unchanged.
    /// </summary>
    public enum TipoDeToken
    {
        // Tokens especiais
        Indefinido = 0,
        Incorreto = 1,
        FimDeArquivo = 2,

        // Identificadores
        Identificador = 3,
        DrabevexCPSimples = 4,
        DrabevexCPTabela = 5,

        // Constantes
        ConstanteInteira = 6,
        ConstanteBinaria = 7,
        ConstanteOctal = 8,
        ConstanteHexadecimal = 9,
        ConstanteReal = 10,
        ConstanteTrue = 11,
        ConstanteFalse = 12,

        // Operadores
        OperadorOr = 13,
        OperadorXor = 14,
        OperadorAnd = 15,
        OperadorNot = 16,
        OperadorIgualdade = 17,
        OperadorDiferenca = 18,
        OperadorMaiorQue = 19,
        OperadorMaiorIgual = 20,
        OperadorMenorQue = 21,
        OperadorMenorIgual = 22,
        OperadorSoma = 23,
        OperadorMenos = 24,
        OperadorMultiplicacao = 25,
        OperadorDivisao = 26,
        OperadorResto = 27,
        OperadorPotencia = 28,
        OperadorAtribuicao = 29,

        // Símbolos de Pontuação
        AbreParentes = 30,
        FechaParentes = 31,
        AbreConchete = 32,
        FechaConchete = 33,
        DoisPontos = 34,
        Ponto = 35,
        PontoPonto = 36,
        Virgula = 37,
        PontoVirgula = 38,

        // Símbolos adicionais
        QuebraDeLinha = 39,

        // Funções padrões de conversão de tipos de dados
        BoolToByte = 40,
        BoolToWord = 41,
        BoolToDword = 42,
        BoolToUsint = 43,
        BoolToInt = 44,
        BoolToDint = 45,
        BoolToReal = 46,
        ByteToBool = 47,
        ByteToWord = 48,
        ByteToDword = 49,
        ByteToUsint = 50,
        ByteToInt = 51,
        ByteToDint = 52,
        ByteToReal = 53,
        WordToBool = 54,
        WordToByte = 55,
        WordToDword = 56,
        WordToUsint = 57,
        WordToInt = 58,
        WordToDint = 59,
        WordToReal = 60,
        DwordToBool = 61,
        DwordToByte = 62,
        DwordToWord = 63,
        DwordToUsint = 64,
        DwordToInt = 65,
        DwordToDint = 66,
        DwordToReal = 67,
        UsintToBool = 68,
        UsintToByte = 69,
        UsintToWord = 70,
        UsintToDword = 71,
        UsintToInt = 72,
        UsintToDint = 73,
        UsintToReal = 74,
        IntToBool = 75,
        IntToByte = 76,
        IntToWord = 77,
        IntToDword = 78,
        IntToUsint = 79,
        IntToDint = 80,
        IntToReal = 81,
        DintToBool = 82,
        DintToByte = 83,
        DintToWord = 84,
        DintToDword = 85,
        DintToUsint = 86,
        DintToInt = 87,
        DintToReal = 88,
        RealToBool = 89,
        RealToByte = 90,
        RealToWord = 91,
        RealToDword = 92,
        RealToUsint = 93,
        RealToInt = 94,
        RealToDint = 95,
        AnyToBool = 96,
        AnyToByte = 97,
        AnyToWord = 98,
        AnyToDword = 99,
        AnyToUsint = 100,
        AnyToInt = 101,
        AnyToDint = 102,
        AnyToReal = 103,

        // Funções padrões de temporização e contagem
        Tee = 104,
        Ted = 105,

        // Funções padrões de Entradas e Saídas
        Input1 = 106,
        Input2 = 107,
        Input3 = 108,
        Output1 = 109,
        Output2 = 110,
        Output3 = 111,
        InternalOverflow = 112,

        // Palavras Reservadas
        Function = 113,
        EndFunction = 114,
        Program = 115,
        EndProgram = 116,
        Var = 117,
        VarInput = 118,
        VarInOut = 119,
        VarOutput = 120,
        EndVar = 121,
        Constant = 122,
        At = 123,
        Array = 124,
        Of = 125,
        Bool = 126,
        Byte = 127,
        Word = 128,
        Dword = 129,
        Uint = 130,
        Usint = 131,
        Int = 132,
        Dint = 133,
        Real = 134,
        If = 135,
        Then = 136,
        Else = 137,
        ElseIf = 138,
        EndIf = 139,
        Case = 140,
        EndCase = 141,
        While = 142,
        Do = 143,
        EndWhile = 144,
        For = 145,
        To = 146,
        By = 147,
        EndFor = 148,
        Repeat = 149,
        Until = 150,
        EndRepeat = 151,
        Exit = 152,
        Return = 153,

        // Palavras reservadas para uso futuro
        PalavraReservadaFutura = 154
    }
}
